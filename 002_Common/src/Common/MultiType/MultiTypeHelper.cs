/*
 * Keeps the type number of the controller the tool is connected to, as its status reports it.
 */
namespace Common.MultiType
{
    public class MultiTypeHelper
    {
        private static readonly MultiTypeHelper instance = new MultiTypeHelper();

        public static MultiTypeHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The connected controller's type number; empty when none is connected.
        /// </summary>
        public string CurrType { get; set; } = string.Empty;

        public void ClearCurrType()
        {
            CurrType = string.Empty;
        }
    }
}
