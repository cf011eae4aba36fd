namespace Views.Tests { public class TmpDebug { [Xunit.Fact] public void Names() {
 var f = new SoftPhoneUSA.frmPhoneUSA{Client=new Moq.Mock<CtiClientCommon.ICtiClient>{DefaultValue=Moq.DefaultValue.Mock}.Object}; f.Show(); var s = f.Controls.Find("dial5", true).Length + " " + f.Controls.Count + " " + f.IsDisposed + " " + f.Visible + " ";
 foreach (System.Windows.Forms.Control c in f.Controls) s += c.Name + ":" + c.GetType().Name + " ";
 System.IO.File.WriteAllText("/tmp/c2c/names.txt", s); } } }
