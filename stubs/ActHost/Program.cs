// Stand-in for the ACT! program itself (a whole host program, not rebuilt): it does ACT!'s part
// for a plug-in. It loads each plug-in DLL named on the command line and calls OnLoad, logs the
// user on (AfterLogon), and when its input ends or a line is entered it logs off (BeforeLogoff),
// calls OnUnLoad and exits. The other arguments fill the database:
// "mask=(%%%) %%%-%%%%" adds a phone mask, "Full Name=number" a contact with that business phone.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Phones;
using Act.UI;

namespace ActHost
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            ActFramework framework = new ActFramework();
            List<IPlugin> plugins = new List<IPlugin>();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (Type t in Assembly.LoadFrom(arg).GetTypes())
                        if (typeof(IPlugin).IsAssignableFrom(t) && !t.IsAbstract)
                            plugins.Add((IPlugin)Activator.CreateInstance(t));
                }
                else if (arg.StartsWith("mask="))
                    framework.PhoneManager.Masks.Add(new Mask(arg.Substring(5)));
                else if (eq > 0)
                {
                    Contact c = new Contact(arg.Substring(0, eq));
                    c["BUSINESS_PHONE"] = arg.Substring(eq + 1);
                    framework.Contacts.Add(c);
                }
            }

            ActApplication app = new ActApplication(framework);
            app.Load += delegate
            {
                foreach (IPlugin p in plugins)
                    p.OnLoad(app);
                app.Logon();
                Thread input = new Thread(delegate () { Console.In.ReadLine(); app.BeginInvoke(new MethodInvoker(app.Close)); });
                input.IsBackground = true;
                input.Start();
            };
            app.FormClosing += delegate
            {
                app.Logoff();
                foreach (IPlugin p in plugins)
                    p.OnUnLoad();
            };
            Application.Run(app);
        }
    }
}
