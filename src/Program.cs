/*
 * Starts the Windows Forms application on an STA thread and runs the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace FANticipator
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new form_main());
        }
    }
}
