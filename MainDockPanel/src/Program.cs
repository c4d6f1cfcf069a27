/*
 * Starts the program: sets WinForms rendering defaults, runs the encrypt object before the main
 * window's message loop and closes it once that loop ends.
 */
using System;
using System.Windows.Forms;
using AlreBex;

namespace MainDockPanel
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：先验证加密狗，再显示主窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            IEncrypt encrypt = EncryptFactory.GetEncrypt();
            encrypt.Run();
            Application.Run(new MainForm());
            encrypt.Close();
        }
    }
}
