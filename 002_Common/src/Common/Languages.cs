/*
 * The languages that the embedded string tables cover; English is 0, the default value of an unset
 * field.
 */
namespace Common
{
    public enum Languages
    {
        English = 0,
        Japanese = 1,
        Chinese = 2,
    }
}
