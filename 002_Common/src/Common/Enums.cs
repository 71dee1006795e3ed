/*
 * An empty class that has only a parameterless constructor and no members.
 */
namespace Common
{
    public class Enums
    {
        public Enums() { }
    }
}
