namespace CommonDB
{
	/// <summary>
	/// Each call builds a fresh helper from CommonParameters, so changes to those static fields
	/// apply to the next call.
	/// </summary>
	public class CommonDBDao
	{
		#region [GetDataTable]
		/// <summary>   
		/// 返回DataTable表
		/// </summary>
		/// <param name="sql">SQL语句</param>
		/// <returns>返回DataTable表</returns>
		public System.Data.DataTable GetDataTable(string sql)
		{
			SQLiteDBHelper sqliteDBHelper = new SQLiteDBHelper(CommonParameters.dbTypePath, CommonParameters.dbTypePassword);
			// Errors reach the caller as an exception; an empty table means no rows.
			System.Data.DataTable dtResult = sqliteDBHelper.ExecuteDataTable(sql, null);
			return dtResult;
		}
		#endregion  //[GetDataTable]

		#region [fnUpdateDataTable]
		/// <summary>
		/// DataTable更改的数据更新到数据库
		/// </summary>
		/// <param name="dt">被更改的DAtaTable</param>
		/// <param name="sql">更新数据的SQL语句</param>
		/// <returns>更新是否成功，成功返回true，失败返回false</returns>
		public bool fnUpdateDataTable(System.Data.DataTable dt, string sql)
		{
			bool bl_result = false;
			SQLiteDBHelper sqliteDBHelper = new SQLiteDBHelper(CommonParameters.dbTypePath, CommonParameters.dbTypePassword);
			string result = sqliteDBHelper.fnUpdate(dt, sql);
			// fnUpdate reports success as an empty message; any other message means failure.
			if (result == string.Empty || result == "")
			{
				bl_result = true;
			}
			return bl_result;
		}
		#endregion  //[fnUpdateDataTable]

		#region [fnDeleteData]
		/// <summary>
        /// 根据SQL语句 删除数据表中数据
		/// </summary>
        /// <param name="sql">SQL删除语句</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool fnDeleteData(string sql)
		{
			bool bl_result = false;
			SQLiteDBHelper sqliteDBHelper = new SQLiteDBHelper(CommonParameters.dbTypePath, CommonParameters.dbTypePassword);
			// Exceptions from the helper are not caught here and reach the caller.
			object obj= sqliteDBHelper.ExecuteNonQuery(sql,null);
            if (obj != null && obj.ToString().Length > 0)
			{
				bl_result = true;
			}
			return bl_result;
		}
		#endregion  //[fnDeleteData]
	}
}
