/*
 * Stores four colour values as strings in the SQLite table ColorData, one column each: CommColor,
 * CommTextColor, ResultColor and ResultTextColor. Every method runs its command on the one shared
 * connection from Connecter, which opens it when it is closed, and only CloseConnector closes it.
 * Errors are caught, written to the console and reported as null or false rather than thrown. The
 * update statements have no WHERE clause and GetColors reads only the first row returned, so the
 * code treats the table as if it held a single row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;

namespace DataHelper
{
    public class ColorHelper
    {
        //select
        private static readonly String SQL_Select="select * from ColorData";
        //insert
        private static readonly String SQL_Insert = "insert into ColorData (CommColor, CommTextColor, ResultColor, ResultTextColor) values "
                        + "(@CommColor, @CommTextColor, @ResultColor, @ResultTextColor)";
        //delete
        private static readonly String SQL_Delete = "delete from ColorData";
        //update
        private static readonly String SQL_Update_CommColor = "update ColorData set CommColor = @CommColor";
        private static readonly String SQL_Update_CommTextColor = "update ColorData set CommTextColor = @CommTextColor";
        private static readonly String SQL_Update_ResultColor = "update ColorData set ResultColor = @ResultColor";
        private static readonly String SQL_Update_ResultTextColor = "update ColorData set ResultTextColor = @ResultTextColor";
        //param
        private static readonly String PARAM_CommColor = "@CommColor";
        private static readonly String PARAM_CommTextColor = "@CommTextColor";
        private static readonly String PARAM_ResultColor = "@ResultColor";
        private static readonly String PARAM_ResultTextColor = "@ResultTextColor";

        //获取颜色
        public static List<String> GetColors()
        {
            List<String> lstColor = new List<String>();
            try
            {
                // The command and reader are disposed here but the connection is not, since it is
                // the shared one that later calls reuse.
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Select, Connecter.GetConnect()))
                using (SQLiteDataReader result = cmd.ExecuteReader())
                {
                    // Only the first row is read. An empty table gives null, the same value
                    // returned when the query or a GetString call throws, so a caller cannot tell
                    // the two cases apart.
                    if (result.Read())
                    {
                        // Callers rely on this order: index 0 is CommColor, 1 is CommTextColor, 2
                        // is ResultColor and 3 is ResultTextColor.
                        lstColor.Add(result.GetString(result.GetOrdinal("CommColor")));
                        lstColor.Add(result.GetString(result.GetOrdinal("CommTextColor")));
                        lstColor.Add(result.GetString(result.GetOrdinal("ResultColor")));
                        lstColor.Add(result.GetString(result.GetOrdinal("ResultTextColor")));
                        return lstColor;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return null;
        }
        //清空数据
        public bool DeleteToEmpty()
        {
            try
            {
                // Removes every row of ColorData; unlike the other methods this one is an instance
                // method, so it needs a ColorHelper object.
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Delete, Connecter.GetConnect()))
                {
                    // True means no exception was thrown, not that rows were removed.
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }
        //插入
        public static bool InsertColor(string comm, string commText,string result,string resultText)
        {
            try
            {
                // Adds a new row on every call, so unless the table rejects it, a second insert
                // leaves two rows while GetColors still returns only the first one the query
                // yields.
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Insert, Connecter.GetConnect()))
                {
                    // Each parameter name must match an @ placeholder in SQL_Insert for the value
                    // to be bound to that column.
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_CommColor, comm));
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_CommTextColor, commText));
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_ResultColor, result));
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_ResultTextColor, resultText));
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }

        //更新
        public static bool Update_CommColor(string commColor)
        {
            try
            {
                // With no WHERE clause this sets CommColor on every row, and on an empty table it
                // changes nothing yet still returns true.
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Update_CommColor, Connecter.GetConnect()))
                {
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_CommColor, commColor));
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }
        public static bool Update_CommTextColor(string commTextColor)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Update_CommTextColor, Connecter.GetConnect()))
                {
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_CommTextColor, commTextColor));
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }
        public static bool Update_ResultColor(string resultColor)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Update_ResultColor, Connecter.GetConnect()))
                {
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_ResultColor, resultColor));
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }
        public static bool Update_ResultTextColor(string resultTextColor)
        {
            try
            {
                // As in the other updates, true here only means the statement ran without an
                // exception.
                using (SQLiteCommand cmd = new SQLiteCommand(SQL_Update_ResultTextColor, Connecter.GetConnect()))
                {
                    cmd.Parameters.Add(new SQLiteParameter(PARAM_ResultTextColor, resultTextColor));
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return false;
        }

        /// <summary>
        /// Closes the shared connection; any later call in this class reopens it through
        /// Connecter.GetConnect.
        /// </summary>
        public static void CloseConnector()
        {
            Connecter.Close();
        }
    }
}
