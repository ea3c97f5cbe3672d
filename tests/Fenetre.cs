using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MegamicrosACQ256;

namespace MegamicrosACQ256.Tests
{
	/// <summary>
	/// Runs a test on the real window, shown on a thread of its own as the program's STA thread,
	/// and reaches its controls and handlers as a user's clicks do.
	/// </summary>
	internal static class Fenetre
	{
		public static void Avec(Action<Principale> test)
		{
			Exception erreur = null;
			Thread thread = new Thread(() =>
			{
				Principale f = new Principale();
				try
				{
					f.Show();
					Application.DoEvents();
					test(f);
				}
				catch (Exception e)
				{
					erreur = e;
				}
				finally
				{
					f.Close();
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (erreur != null)
			{
				throw new Exception("in the window: " + erreur.Message, erreur);
			}
		}

		public static T Champ<T>(Principale f, string nom)
		{
			return (T)typeof(Principale).GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(f);
		}

		/// <summary>A user's click: a check box toggles itself, then Click is raised.</summary>
		public static void Clic(Control c)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
		}

		public static void Clic(Principale f, string bouton)
		{
			Fenetre.Clic(Fenetre.Champ<Control>(f, bouton));
		}

		/// <summary>Init through the stand-in, then the rate shown in the list (0 is 50 000 Hz, 16 is 2 000 Hz).</summary>
		public static void Init(Principale f, int taux)
		{
			Fenetre.Clic(f, "button_Init");
			ListBox liste = Fenetre.Champ<ListBox>(f, "listBox_Freq");
			liste.TopIndex = taux;
			Fenetre.Clic(liste);
		}

		/// <summary>Clicks a control once the acquisition loop has run for the given time.</summary>
		public static void CliquerApres(Principale f, string bouton, int ms)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = ms;
			timer.Tick += (s, e) =>
			{
				timer.Stop();
				Fenetre.Clic(f, bouton);
			};
			timer.Start();
		}

		public static string Info(Principale f)
		{
			return Fenetre.Champ<TextBox>(f, "textBox_Info").Text;
		}
	}
}
