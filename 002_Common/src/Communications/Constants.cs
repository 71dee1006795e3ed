/*
 * Launch constants for Program: the first argument that marks a check run, and the temp file name
 * that holds saved arguments.
 */
namespace Communications
{
    public class Constants
    {
        public Constants()
		{
		}

        // Constant
        /// <summary>
        /// TO START UPDATECHECK WITH PARAMETER
        /// </summary>
        public const string ArgumentCheck = "CHECK";

        /// <summary>
        /// FILE TO TEMPORARILY SAVE THE ARGUMENTS
        /// </summary>
        public const string ArgumentTempFile = "\\UpdateCheckArgs";


		public const string FC7A = "FC7A";

	}
}
