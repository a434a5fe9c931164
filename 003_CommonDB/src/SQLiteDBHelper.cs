/*
 * Wraps System.Data.SQLite access to one database file whose connection string is fixed at
 * construction. Most methods open a private connection per call and close it before returning, so
 * an instance keeps no open state between them. The exception is the shared conn field, which
 * ConnectDB opens, ExecuteNonQuery(string) uses and CloseDB closes, in that order. Writes run
 * inside a transaction that commits only after every statement succeeds. The bulk Insert methods
 * build one parameterized INSERT per table from the DataTable's columns and reuse the parameter
 * objects across rows, changing only their values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;

namespace CommonDB
{
	public class SQLiteDBHelper
	{
		#region [var]

		/// <summary>
		/// Set once by a constructor and then only read, by every method that opens a connection.
		/// </summary>
		private string connectionString = string.Empty;

		/// <summary>
		/// Starts with no connection string and unopened, so ExecuteNonQuery(string) runs nothing
		/// until ConnectDB has replaced it with an opened connection.
		/// </summary>
		private SQLiteConnection conn = new SQLiteConnection();

		#endregion

		#region [constructor]

		public SQLiteDBHelper(string dbPath)
		{
			connectionString = "Data Source=" + dbPath;
		}

		public SQLiteDBHelper(string dbPath, string password)
		{
			// For example, path d.db and password pw give "Data Source=d.db;Password=pw".
			connectionString = "Data Source=" + dbPath + ";Password=" + password;
		}

		#endregion  [constructor]

		#region [function]

		#region   创建库

		/// <summary>
		///   使用CREATE TABLE指令创建数据表。
		///   使用DROP TABLE指令删除数据表。
		/// </summary>
		/// <param name="dbPath">创建新数据库的文件名，包括路径</param>
		public static void CreateDB(string dbPath)
		{
			// The connection uses only the path, with no password. Creating and then dropping a
			// throwaway table forces a real write, so the file at dbPath ends up as a database
			// with no user tables.
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + dbPath))
			{
				conn.Open();

				using (SQLiteCommand command = new SQLiteCommand(conn))
				{
					command.CommandText = "CREATE TABLE Demo(id integer NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE)";
					command.ExecuteNonQuery();

					// 删除创建的数据表
					command.CommandText = "DROP TABLE Demo";
					command.ExecuteNonQuery();
				}

				conn.Close();
			}
		}
		#endregion //创建库

		#region  //连接的打开与关闭
		/// <summary>
		/// 打开数据库
		/// </summary>
		/// <returns>是否成功打开</returns>
		public bool ConnectDB()
		{
			try
			{
				// Every call replaces the shared connection with a new one from the stored
				// connection string, disposing the earlier one; any open failure returns false
				// instead of throwing.
				conn.Dispose();
				conn = new SQLiteConnection(connectionString);
				if (conn.State == ConnectionState.Closed)
				{
					conn.Open();
					return true;
				}
				else
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// 关闭数据连接
		/// </summary>
		public void CloseDB()
		{
			// Closing only when Open makes a repeated call, or a call before ConnectDB, do
			// nothing.
			if (conn.State == ConnectionState.Open)
			{
				conn.Close();
			}
		}
		#endregion //创建连接

		#region    //执行
		/// <summary>
		/// 执行非查询命令，返回受影响行数
		/// </summary>
		/// <param name="sql">sql语句</param>
		/// <returns>受影响行数</returns>
		public int ExecuteNonQuery(string sql)
		{
			//判断连接是否打开
			int nCount = 0;
			// Runs on the shared connection, so it needs a successful ConnectDB first; otherwise
			// no statement runs and 0 is returned.
			if (conn.State == ConnectionState.Open)
			{
				// If the statement throws, Commit is skipped and disposing the transaction rolls
				// it back, so the exception reaches the caller with nothing written.
				using (SQLiteTransaction transaction = conn.BeginTransaction())
				{
					using (SQLiteCommand command = new SQLiteCommand(conn))
					{
						command.CommandText = sql;
						nCount = command.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			return nCount;
		}

		/// <summary>
		/// 查询SQL语句，返回查询结果
		/// </summary>
		/// <param name="sql">sql查询语句</param>
		/// <returns>查询结果</returns>
		public object ExecuteScalar(string sql)
		{
			object obj = null;

			// This local conn hides the shared field, so the query runs on its own connection
			// whether or not ConnectDB was called. The result is the first column of the first
			// row, or null when there are no rows.
			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				using (SQLiteCommand cmd = new SQLiteCommand(conn))
				{
					cmd.CommandText = sql;

					if (conn.State != ConnectionState.Open)
					{
						conn.Open();
					}

					obj = cmd.ExecuteScalar();
				}
			}

			return obj;
		}

		/// <summary>
		/// 用参数执行操作（增，删，改，创建表等各种SQLite语句）
		/// </summary>
		/// <param name="sql">SQLite文本指令</param>
		/// <param name="parameters">SQLiteParameter参数列表</param>
		/// <returns>受影响行数</returns>
		public int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
		{
			int nCount = 0;

			// Follows the same commit-or-roll-back rule as the other overload, but on a fresh
			// connection, so no ConnectDB call is needed. A null parameters array runs the SQL as
			// it is.
			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				conn.Open();

				using (SQLiteTransaction transaction = conn.BeginTransaction())
				{
					using (SQLiteCommand command = new SQLiteCommand(conn))
					{
						command.CommandText = sql;
						if (parameters != null)
						{
							command.Parameters.AddRange(parameters);
						}

						nCount = command.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}

			return nCount;
		}

		/// <summary>
		/// 查询SQL语句，返回带参数的查询结果
		/// </summary>
		/// <param name="sql">SQLite文本语句</param>
		/// <param name="parameters">SQLiteParameter参数列表</param>
		/// <returns>查询结果</returns>
		public SQLiteDataReader ExecuteReader(string sql, SQLiteParameter[] parameters)
		{
			// Not in a using block, because the connection must stay open while the caller reads.
			SQLiteConnection conn = new SQLiteConnection(connectionString);
			SQLiteCommand command = new SQLiteCommand(sql, conn);

			if (parameters != null)
			{
				command.Parameters.AddRange(parameters);
			}
			try
			{
				conn.Open();

				// CloseConnection ties the connection's lifetime to the returned reader, so the
				// caller must close or dispose the reader to release it.
				return command.ExecuteReader(CommandBehavior.CloseConnection); // 关闭连接命令，需要调用Reader.Close方法实现
			}
			catch (Exception)
			{
				// If opening or executing fails, no reader exists to own the connection, so it is
				// disposed here before the exception is rethrown unchanged.
				conn.Dispose();
				throw;
			}
		}


		/// <summary>
		/// 查询SQL语句，返回DataTable
		/// </summary>
		/// <param name="sql">查询SQL语句</param>
		/// <param name="parameters">SQLiteParameter参数列表</param>
		/// <returns>结果集</returns>
		public DataTable ExecuteDataTable(string sql, SQLiteParameter[] parameters)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(connectionString))
				{
					using (SQLiteCommand command = new SQLiteCommand(sql, conn))
					{
						if (parameters != null)
						{
							command.Parameters.AddRange(parameters);
						}

						SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
						DataTable dt = new DataTable();
						adapter.Fill(dt);
						return dt;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a wrong password or an SQL error, reaches the caller.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// 查询SQL语句，返回结果集第一行第一列的值
		/// </summary>
		/// <param name="sql">查询SQL语句</param>
		/// <param name="parameters">SQLiteParameter参数列表</param>
		/// <returns>第一行第一列的值，无数据时返回null</returns>
		public object ExecuteScalar(string sql, SQLiteParameter[] parameters)
		{
			// Filling a DataTable reads the whole result set even though only the first cell is
			// used. No rows gives null, while a NULL in that cell gives DBNull.Value.
			object ret = null;

			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				using (SQLiteCommand command = new SQLiteCommand(sql, conn))
				{
					if (parameters != null)
					{
						command.Parameters.AddRange(parameters);
					}

					SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
					DataTable dt = new DataTable();
					adapter.Fill(dt);

					if (dt.Rows.Count > 0)
					{
						ret = dt.Rows[0][0];
					}
				}
			}

			return ret;
		}
		#endregion //执行


		#region   //获取数据库架构信息
		/// <summary>
		/// 获取数据库架构信息，返回包含数据库的所有数据库表格及表格结构的DataTable
		/// </summary>
		/// <returns>数据库架构信息</returns>
		public DataTable GetSchema()
		{
			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				conn.Open();
				// "TABLES" asks the provider for metadata rows describing the database's tables,
				// not for their contents.
				DataTable dt = conn.GetSchema("TABLES");
				conn.Close ();

				return dt;
			}
		}
		#endregion //获取数据库架构信息

		#region    //Insert     Update     Delete
		/// <summary>
		/// 向数据表中增加数据
		/// </summary>
		/// <param name="dataTable">用于创建数据表的Datatable</param>
		/// <param name="dirDataTable">数据文件夹</param>
		/// <returns>成功或失败</returns>
		public bool Insert(DataTable dataTable, string dirDataTable)
		{
			bool ret = false;

			// An empty table counts as success without opening a connection.
			if (dataTable.Rows.Count == 0)
			{
				return true;
			}

			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				conn.Open();
				SQLiteCommand command = new SQLiteCommand(conn);

				// 启动事务，定义事务级别，SQLite支持Serializable和ReadCommitted两种事务级别
				// SQLite默认的事务级别为Serializable，通常不需要设置事务后再执行SQL语句，SQLite会自动处理事务。但是设置事务处理会提高SQL语句的执行速度
				SQLiteTransaction transaction = conn.BeginTransaction(IsolationLevel.Serializable);
				// All inserts share this transaction, so Commit writes them together or none are
				// written.
				command.Transaction = transaction;

				try
				{
					int i = 0;
					// 遍历DataTable的所有数据行，依次插入数据表
					foreach (DataRow dr in dataTable.Rows)
					{
						// 为Command对象设置带参数的SQL语句
						command.CommandText = GenerateInserSql(dirDataTable, dataTable, ":");

						// 第一次执行Insert语句时，向Command中添加所有参数
						if (i == 0)
						{
							// Parameters are created only for the first row. Later rows look them
							// up by column name and overwrite their values, which works because
							// every row shares the table's columns.
							ProcessCommandParameters(dataTable, command, dr, true);
						}
						else
						{// 从第二次开始执行Insert语句时，不重新添加所有参数，而只改变参数值
							ProcessCommandParameters(dataTable, command, dr, false);
						}

						// 执行insert语句
						command.ExecuteNonQuery();
						i++;
					}
					transaction.Commit();
					ret = true;
				}
				catch (Exception ex)
				{
					// Rollback undoes every row already inserted in this call. The new exception
					// carries the original error's full ToString text, including its stack trace.
					transaction.Rollback();
					string mess = string.Format("Neither record was written to database,Details:{0}", ex.ToString());
                    throw new Exception(mess);
				}
				finally
				{
					conn.Close();
				}

				return ret;
			}
		}

		/// <summary>
		/// 向所有数据表中增加数据
		/// </summary>
		/// <param name="dataSet">用于创建数据表的DataSet</param>
		/// <param name="dicDirdt">DataTable名称与数据文件夹的对应关系</param>
		/// <returns>成功或失败</returns>
		public bool Insert(DataSet dataSet, Dictionary<string, string> dicDirdt)
		{
			bool ret = false;

			// Unlike the single-table overload, a DataSet with no tables returns false.
			if (dataSet.Tables.Count == 0)
			{
				return ret;
			}

			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				conn.Open();
				SQLiteCommand command = new SQLiteCommand(conn);
				SQLiteTransaction transaction = conn.BeginTransaction(IsolationLevel.Serializable);
				command.Transaction = transaction;

				try
				{
					// 遍历DataSet的所有DataTable
					foreach (DataTable dt in dataSet.Tables)
					{
						// The counter restarts for each DataTable, so the first row of every table
						// adds that table's column parameters to the same command.
						int i = 0;
						// 遍历DataTable的所有数据行，依次插入数据表
						foreach (DataRow dr in dt.Rows)
						{
							// The destination table name is looked up in dicDirdt by the
							// DataTable's TableName. A missing key throws inside the try, so the
							// whole DataSet insert is rolled back.
							command.CommandText = GenerateInserSql(dicDirdt[dt.TableName], dt, ":");

							if (i == 0)
							{
								ProcessCommandParameters(dt, command, dr, true);
							}
							else
							{
								ProcessCommandParameters(dt, command, dr, false);
							}

							command.ExecuteNonQuery();
							i++;
						}
					}

					// One commit covers the rows of every table in the DataSet.
					transaction.Commit();
					ret = true;
				}
				catch (Exception ex)
				{
					transaction.Rollback();
					string mess = string.Format("Neither record was written to database,Details:{0}", ex.ToString());
					throw new Exception(mess);
				}
				finally
				{
					conn.Close();
				}

				return ret;
			}
		}

		#region   公用方法
		/// <summary>
		/// 为Command对象添加参数并赋值
		/// </summary>
		/// <param name="dataTable">数据表</param>
		/// <param name="command">SQLiteCommand实例</param>
		/// <param name="row">待插入的DataRow数据行</param>
		/// <param name="first">是否是第一次调用</param>
		private void ProcessCommandParameters(DataTable dataTable, SQLiteCommand command, DataRow row, bool first)
		{
			// Parameter names are the bare column names, and each value is read from the row under
			// the same name. The DataTable's column name therefore links the SQL placeholder, the
			// parameter and the row cell.
			SQLiteParameter parameter;
			foreach (DataColumn dc in dataTable.Columns)
			{
				// 如果是第一次调用，则为Command添加参数
				// 默认情况下，每次执行Insert语句，都会把参数值复制一次，再插入数据库
				// 如：添加10万行数据时，第1次循环，复制第1次数据行的参数，插入数据库
				// 第2次循环，再复制第2次数据行的数据，插入数据库
				// 如果修改为，首次调用时添加参数以后就不再重复添加参数，而只是把值重新赋予给参数
				// 如上述的例子，第1次循环，添加参数，给参数赋值，插入数据库
				// 第2次循环时，不再重复添加参数，只是修改参数值，再插入数据库
				if (first)
				{
					parameter = new SQLiteParameter();
					parameter.ParameterName = dc.ColumnName;
					command.Parameters.Add(parameter);
				}
				else
				{
					// Throws if the first call did not add a parameter with this name.
					parameter = command.Parameters[dc.ColumnName];
				}
				parameter.Value = row[dc.ColumnName];
			}
		}


		/// <summary>
		/// 生成一条Inser的SQL语句
		/// </summary>
		/// <param name="dirDataTable">数据文件夹</param>
		/// <param name="dataTable">数据表</param>
		/// <param name="parameterPrefix">参数前缀</param>
		/// <returns>SQL语句</returns>
		private string GenerateInserSql(string dirDataTable, DataTable dataTable, string parameterPrefix)
		{
			StringBuilder sb = new StringBuilder();

			StringBuilder sbParam = new StringBuilder();
			int nRow = 0;
			// nCount lets the loop put a comma after every column except the last. For example,
			// columns id and name with prefix ":" and table T give "Insert into
			// T(id,name)values(:id,:name)".
			int nCount = dataTable.Columns.Count;
			foreach (DataColumn dataColumn in dataTable.Columns)
			{
				sb.Append("" + dataColumn.ColumnName + "");
				sbParam.AppendFormat("{0}{1}", parameterPrefix, dataColumn.ColumnName);
				++nRow;
				if (nRow < nCount)
				{
					sb.Append(",");
					sbParam.Append(",");
				}
			}
			return string.Format("Insert into {0}({1})values({2})", dirDataTable, sb, sbParam);
		}

		#endregion //公用方法

		#region    //辅助类扩展

		/// <summary>
		/// 存在数据
		/// </summary>
		/// <param name="strSql">SQL语句</param>
		/// <param name="parameters">SQLiteParameter[]参数</param>
		/// <returns>bool</returns>
		public bool Exists(string strSql, params SQLiteParameter[] parameters)
		{
			using (SQLiteConnection conn = new SQLiteConnection(connectionString))
			{
				conn.Open();
				SQLiteCommand command = new SQLiteCommand(conn);

				try
				{
					command.CommandText = strSql;
					command.CommandType = CommandType.Text;
					if (parameters != null)
					{
						foreach (SQLiteParameter parameter in parameters)
						{
							command.Parameters.Add(parameter);
						}
					}

					object obj = command.ExecuteScalar();
					// Clearing detaches the caller's parameter objects from this command once the
					// query has run.
					command.Parameters.Clear();
					// The result is false only when the query returns no row (null) or a NULL
					// first cell (DBNull). Any other value, including a count of 0, returns true.
					if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				catch (SQLiteException ex)
				{
					// Only SQLiteException is rewrapped, keeping just its message; other
					// exceptions pass through unchanged.
					throw new Exception(ex.Message);
				}
			}
		}

		/// <summary>
		/// 更新表记录
		/// </summary>
		/// <param name="dt">要更新的datatable</param>
		/// <param name="strSQL">自动生成的全部字段名的select语句</param>
		/// <returns>成功返回空字符串，失败返回错误信息</returns>
		public string fnUpdate(DataTable dt, string strSQL)
		{
			string strErr = "";
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(connectionString))
				{
					using (SQLiteCommand command = new SQLiteCommand(strSQL, conn))
					{
						SQLiteDataAdapter sda = new SQLiteDataAdapter(command);
						// The command builder derives INSERT, UPDATE and DELETE commands from the
						// SELECT in strSQL, so that query must read from one table and include its
						// key columns.
						SQLiteCommandBuilder scb = new SQLiteCommandBuilder(sda);
						DataTable dt2 = new DataTable();
						sda.Fill(dt2);
						// Update sends each added, modified or deleted row of dt through the
						// generated commands. AcceptChanges then marks the rows unchanged, so a
						// second call sends nothing.
						sda.Update(dt);
						dt.AcceptChanges();
					}
					return strErr;
				}
			}
			catch (Exception eee)
			{
				// Any failure is returned as its message instead of being thrown, so callers treat
				// an empty string as success.
				strErr = eee.Message;
			}
			return strErr;
		}
		#endregion   //辅助类扩展
		#endregion   //Insert     Update     Delete

		#endregion   //function
	}
}
