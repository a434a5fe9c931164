/*
 * Static database settings shared by the data-access classes: config and log SQLite file paths
 * beside the running executable, plus the password added to connection strings.
 */
using System.Windows.Forms;

namespace CommonDB
{
	public static class CommonParameters
	{
		/// <summary>
		/// dataFileEditor操作的数据库
		/// </summary>
		public static string dbTypePath = string.Format("{0}\\DALRIVIKConfig.db", Application.StartupPath);

		/// <summary>
		/// 数据库密码
		/// </summary>
		public static string dbTypePassword = "";

		/// <summary>
		/// ClassSaveLog写入的日志数据库
		/// </summary>
		public static string dbLogTypePath = string.Format("{0}\\DALRIVIKLog.db", Application.StartupPath);
	}
}
