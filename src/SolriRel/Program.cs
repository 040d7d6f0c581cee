/*
 * Starts the Windows Forms UI. With no command-line arguments it shows Form2; otherwise it keeps
 * the first argument in filepath and shows Form1.
 */
using System;
using System.Windows.Forms;

namespace SolriRel
{
    static class Program
    {
        /// <summary>
        /// Set only when an argument is given, and set before Form1 is created.
        /// </summary>
        public static string filepath;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length == 0)
            {
                Application.Run(new Form2());

            }
            else
            {
                filepath = args[0];
                Application.Run(new Form1());
            }

        }
    }
}
