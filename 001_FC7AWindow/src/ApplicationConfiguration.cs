/*
 * Sets process-wide visual styles and text rendering, which must run before the first window is
 * created.
 */
using System.Windows.Forms;

namespace FC7AWindow
{
	internal static class ApplicationConfiguration
	{
		/// <summary>
		/// Initializes the application configuration.
		/// </summary>
		public static void Initialize()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
	}
}
