/*
 * Runs one SQL statement against the log database and returns a flag, reporting false when no rows
 * change or any exception occurs.
 */
using System;
using System.Data.SQLite;

namespace CommonDB
{
    /// <summary>
    /// 保存日志
    /// </summary>
   public class ClassSaveLog
    {
        public bool FnSaveLog(string szSql)
        {

            try
            {
                SQLiteDBHelper dbHelper = new SQLiteDBHelper(CommonParameters.dbLogTypePath, CommonParameters.dbTypePassword);
 
                int result = dbHelper.ExecuteNonQuery(szSql, null);

                // Zero changed rows and a caught error both give false, so callers cannot tell
                // them apart.
                if (result > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
