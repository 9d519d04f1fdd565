/*
 * Builds a fixed-size dialog whose single label shows the product name and the running assembly's
 * version, which is read through reflection when the dialog is constructed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
namespace SmartDeviceProject2
{
    public class About : Form
    {
        public About()
        {
            Text = "About INotepad";
            ClientSize = new Size(260, 70);
            Label l = new Label();
            l.SetBounds(10, 10, 240, 50);
            l.Text = "INotepad\nVersion " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Controls.Add(l);
        }
    }
}
