/*
 * Holds one static SQLite connection to the relative file Color.sqlite, which every ColorHelper
 * call shares and which is opened on demand.
 */
using System;
using System.Data.SQLite;

namespace DataHelper
{
    class Connecter
    {
        #region 变量定义
        private static SQLiteConnection conn = new SQLiteConnection();
        private static String connStr = "data source = Color.sqlite";
        #endregion
        #region 连接数据库

        public static SQLiteConnection GetConnect()
        {
            // The connection string is set only while it is empty, and the connection is reopened
            // whenever a caller finds it closed, so Close can be undone.
            if (conn.ConnectionString == null || conn.ConnectionString == "")
            {
                conn.ConnectionString = connStr;
            }
            //如果连接是关闭状态则打开
            if (conn.State == System.Data.ConnectionState.Closed)
            {
                conn.Open();
            }
            return conn;
        }
        #endregion

        public static void Close()
        {
            if (conn.State == System.Data.ConnectionState.Open)
            {
                conn.Close();
            }
        }
    }
}
