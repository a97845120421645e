/*
 * A form sends the combo box's text to a ClientSideProxiedClass created in a second AppDomain and
 * shows the returned text, the ref value and the result. Each sent text is added to the combo's
 * items. The history goes through HistoryCombo.PersistantObject as an ArrayList: the constructor
 * reads it from history.bin when that file exists, and closing the form writes it back with
 * FSDefault.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace LorbeRio.Example
{
	/// <summary>
	/// Sends the combo's text to a ClientSideProxiedClass in a second AppDomain and keeps the
	/// combo's history in history.bin, written and read by FSDefault.
	/// </summary>
	public class Program : Form
	{
		private string HistoryFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "history.bin");
		private HistoryCombo combo = new HistoryCombo();
		private Label label = new Label();
		private ClientSideProxiedClass proxied;

		public Program()
		{
			Text = "LorbeRio";
			Button send = new Button();
			send.Text = "Send";
			combo.SetBounds(10, 10, 180, 20);
			send.SetBounds(200, 10, 75, 23);
			label.SetBounds(10, 45, 265, 40);
			send.Click += new EventHandler(Send_Click);
			Controls.AddRange(new Control[] { combo, send, label });

			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			AppDomain domain = AppDomain.CreateDomain("Remote", null, setup);
			// CreateInstanceAndUnwrap returns a proxy, so every call on proxied runs inside the
			// "Remote" domain.
			proxied = (ClientSideProxiedClass)domain.CreateInstanceAndUnwrap(typeof(ClientSideProxiedClass).Assembly.FullName, typeof(ClientSideProxiedClass).FullName);

			if (File.Exists(HistoryFile))
				using (FileStream file = File.OpenRead(HistoryFile))
					combo.PersistantObject = (ArrayList)new FSDefault().DeSerialize(file);
		}

		private void Send_Click(object sender, EventArgs e)
		{
			// x must be assigned before it is passed by ref, while text is assigned by the out
			// parameter.
			int x = 0;
			string text;
			int result = proxied.DoSomething(combo.Text, ref x, out text);
			label.Text = text + "\nx=" + x + ", result=" + result;
			combo.Items.Add(combo.Text);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// File.Create overwrites any earlier history, and the file is written before the base
			// closing handler runs.
			using (FileStream file = File.Create(HistoryFile))
				new FSDefault().Serialize(file, combo.PersistantObject);
			base.OnFormClosing(e);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Program());
		}
	}
}
