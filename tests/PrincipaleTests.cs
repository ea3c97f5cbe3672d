/*
 * Drives a real window through Fenetre's clicks and checks what the user sees, the recording and
 * the static fields that acquisition leaves on Principale. Each test builds its own window, so
 * controls start at their defaults: every micro is checked, and so is the counter. Acquisition
 * tests call Init first, set a rate and a duration, then click Start, which returns only once the
 * run has ended.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MegamicrosACQ256;
using Xunit;

namespace MegamicrosACQ256.Tests
{
	public class PrincipaleTests
	{
		[Fact]
		public void Selection_des_micros_suit_faisceaux_blocs_et_tout()
		{
			Fenetre.Avec(f =>
			{
				// Unchecking micro 3 of beam 9 clears its beam, block 1 (beams 8 to 15) and the
				// all box, while beam 8 and block 0 stay checked.
				Fenetre.Clic(f.grid[9, 3]);
				Assert.False(f.grid[9, 3].Checked);
				Assert.False(f.faisceaux_T[9].Checked);
				Assert.False(f.bloc_T[1].Checked);
				Assert.False(f.paq_T.Checked);
				Assert.True(f.faisceaux_T[8].Checked && f.bloc_T[0].Checked);
				Fenetre.Clic(f.grid[9, 3]);
				Assert.True(f.faisceaux_T[9].Checked && f.bloc_T[1].Checked && f.paq_T.Checked);

				// A block covers eight beams: block 2 clears beams 16 to 23 and all their micros,
				// while beams 15 and 24 on either side keep theirs.
				Fenetre.Clic(f.bloc_T[2]);
				for (int faisceau = 16; faisceau < 24; faisceau++)
				{
					Assert.False(f.faisceaux_T[faisceau].Checked);
					Assert.False(f.grid[faisceau, 7].Checked);
				}
				Assert.True(f.grid[15, 0].Checked && f.grid[24, 0].Checked);
				Assert.False(f.paq_T.Checked);

				Fenetre.Clic(f.faisceaux_T[30]);
				Assert.False(f.grid[30, 0].Checked || f.grid[30, 7].Checked || f.bloc_T[3].Checked);

				// The all box, unchecked just before, checks every micro and with them every beam
				// and block box.
				Fenetre.Clic(f.paq_T);
				foreach (CheckBox micro in f.grid)
				{
					Assert.True(micro.Checked);
				}
				Assert.True(f.bloc_T[2].Checked && f.bloc_T[3].Checked && f.faisceaux_T[30].Checked);
			});
		}

		[Fact]
		public void Init_teste_le_boitier_et_ouvre_les_commandes()
		{
			Fenetre.Avec(f =>
			{
				// Before Init, only Init is usable.
				Assert.False(Fenetre.Champ<Button>(f, "button_Start").Enabled);
				Fenetre.Clic(f, "button_Init");
				string info = Fenetre.Info(f);
				Assert.Contains("Liaison USB activée !", info);
				Assert.Contains("Megamicros 256 détecté", info);
				Assert.True(Fenetre.Champ<Button>(f, "button_Start").Enabled);
				Assert.True(Fenetre.Champ<GroupBox>(f, "groupBox_Micros").Enabled);
				Assert.False(Fenetre.Champ<Button>(f, "button_Stop").Enabled);
			});
		}

		[Fact]
		public void Acquisition_a_duree_fixe_livre_duree_fois_frequence_echantillons()
		{
			Fenetre.Avec(f =>
			{
				Fenetre.Init(f, 16);
				Fenetre.Champ<NumericUpDown>(f, "numericUpDown_Duree").Value = 0.5m;
				// Clearing every micro and then checking beams 0 and 1 leaves 16 micros; with the
				// counter, that makes 17 channels.
				Fenetre.Clic(f.paq_T);
				Fenetre.Clic(f.faisceaux_T[0]);
				Fenetre.Clic(f.faisceaux_T[1]);
				Stopwatch chrono = Stopwatch.StartNew();
				Fenetre.Clic(f, "button_Start");
				Assert.True(chrono.ElapsedMilliseconds >= 450, "the box sends in real time at 2 000 Hz");
				Assert.Equal(1000u, f.count);
				Assert.Equal(17, Principale.nb_voies);
				// 0.5 s at 2 000 Hz is 1000 samples of 17 four-byte words, so 68 000 bytes.
				Assert.Equal(1000UL * 17 * 4, Principale.ntr);
				Assert.False(Principale.erreur_compteur);
				Assert.Contains("1000 échantillons reçus, compteur correct", Fenetre.Info(f));
				Assert.True(Fenetre.Champ<Button>(f, "button_Start").Enabled);
				Assert.False(Fenetre.Champ<Button>(f, "button_Stop").Visible);
			});
		}

		[Fact]
		public void Niveau_d_un_micro_peint_sa_case_de_la_couleur_jet()
		{
			Fenetre.Avec(f =>
			{
				Fenetre.Init(f, 16);
				Fenetre.Champ<NumericUpDown>(f, "numericUpDown_Duree").Value = 0.5m;
				Fenetre.Champ<RadioButton>(f, "radioButton_Float").Checked = true;
				Fenetre.Clic(f.paq_T);
				// Micro 5 of beam 2 is micro 21, the only one left checked.
				Fenetre.Clic(f.grid[2, 5]);
				Fenetre.Clic(f, "button_Start");
				// The stand-in gives micro i (beam x 8 + micro) a level of 10 + (i x 37) % 101 dB.
				int index = (10 + 21 * 37 % 101) * 127 / 120;
				Color jet;
				unsafe
				{
					jet = Color.FromArgb(255, f.R_jet[index], f.V_jet[index], f.B_jet[index]);
				}
				Assert.Equal(jet.ToArgb(), f.grid_n[2, 5].BackColor.ToArgb());
				// The panel of an unchecked micro is never painted, so it stays white.
				Assert.Equal(Color.White.ToArgb(), f.grid_n[2, 4].BackColor.ToArgb());
			});
		}

		[Fact]
		public void Stop_termine_une_acquisition_sans_duree_fixe_sur_le_compteur_seul()
		{
			Fenetre.Avec(f =>
			{
				Fenetre.Init(f, 0);
				// Clearing the duration box leaves count at 0, so only Stop ends the run.
				Fenetre.Clic(Fenetre.Champ<CheckBox>(f, "checkBox_Definie"));
				// With no micro checked, the counter is the only channel and niveaux never runs,
				// so every panel stays white.
				Fenetre.Clic(f.paq_T);
				Fenetre.CliquerApres(f, "button_Stop", 1000);
				Stopwatch chrono = Stopwatch.StartNew();
				Fenetre.Clic(f, "button_Start");
				Assert.InRange(chrono.ElapsedMilliseconds, 250L, 5000L);
				Assert.Equal(0u, f.count);
				Assert.Equal(1, Principale.nb_voies);
				// More than 4000 bytes means more than 1000 one-word samples.
				Assert.True(Principale.ntr > 4000UL);
				Assert.False(Principale.erreur_compteur);
				foreach (Panel niveau in f.grid_n)
				{
					Assert.Equal(Color.White.ToArgb(), niveau.BackColor.ToArgb());
				}
			});
		}

		[Fact]
		public void Abort_termine_une_longue_acquisition_aussitot()
		{
			Fenetre.Avec(f =>
			{
				Fenetre.Init(f, 16);
				// 300 s would take five minutes to run; an Abort 300 ms in must end it within 3 s.
				Fenetre.Champ<NumericUpDown>(f, "numericUpDown_Duree").Value = 300m;
				Fenetre.CliquerApres(f, "button_Abort", 300);
				Stopwatch chrono = Stopwatch.StartNew();
				Fenetre.Clic(f, "button_Start");
				Assert.InRange(chrono.ElapsedMilliseconds, 250L, 3000L);
				Assert.True(f.aborted);
				Assert.Contains("Acquisition stoppée avant la fin", Fenetre.Info(f));
				Assert.True(Fenetre.Champ<Button>(f, "button_Start").Enabled);
			});
		}

		[Fact]
		public void Un_saut_du_compteur_est_signale()
		{
			Fenetre.Avec(f =>
			{
				// The run first allocates buffers[0], resets erreur_compteur and sets nb_voies and
				// increment_position to 1, for the counter alone.
				Fenetre.Init(f, 16);
				Fenetre.Clic(f.paq_T);
				Fenetre.Champ<NumericUpDown>(f, "numericUpDown_Duree").Value = 0.2m;
				Fenetre.Clic(f, "button_Start");
				Assert.False(Principale.erreur_compteur);
				// A transfer whose counter jumps from 1 to 3, as the callback hands it on.
				unsafe
				{
					int* mots = (int*)Principale.buffers[0];
					mots[0] = 0;
					mots[1] = 1;
					mots[2] = 3;
					Principale.pos_compteur[0] = 0u;
				}
				// 12 bytes of one-word samples are 3 samples, whose counters 0, 1 and 3 are
				// checked against the expected 0, 1 and 2.
				typeof(Principale).GetMethod("traitement", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { 0, 12 });
				Assert.True(Principale.erreur_compteur);
				Assert.Contains("Erreur compteur : 3 reçu, 2 attendu", Fenetre.Info(f));
			});
		}

		[Fact]
		public void Enregistrement_ecrit_les_echantillons_dans_l_ordre_du_txt_avec_le_commentaire()
		{
			string dat = Path.Combine(Path.GetTempPath(), "megamicros_test.dat");
			// Deleting first keeps a file left by an earlier run from passing the checks.
			File.Delete(dat);
			Fenetre.Avec(f =>
			{
				Fenetre.Init(f, 16);
				Fenetre.Champ<NumericUpDown>(f, "numericUpDown_Duree").Value = 0.2m;
				Fenetre.Clic(Fenetre.Champ<CheckBox>(f, "checkBox_Record"));
				// Setting the name here skips the save dialog that Start would open.
				f.acqui_name = dat;
				Fenetre.Clic(f.paq_T);
				Fenetre.Clic(f.faisceaux_T[3]);
				Fenetre.Clic(f.grid_VA[0]);
				// This click opens the comment box; Start closes it and keeps its text.
				Fenetre.Clic(f, "button_Comment");
				Fenetre.Champ<TextBox>(f, "textBox_Comment").Text = "ligne 1\r\nligne 2";
				Fenetre.Clic(f, "button_Start");
				// 0.2 s at 2 000 Hz is 400 samples of 10 channels (counter, VA0 and beam 3's 8
				// micros), so 400 x 10 x 4 = 16 000 bytes.
				Assert.Contains("16000 octets écrits", Fenetre.Info(f));
			});
			byte[] donnees = File.ReadAllBytes(dat);
			string txt = File.ReadAllText(Path.ChangeExtension(dat, ".txt"));
			Assert.Contains("Voies : Compteur VA0 F3M0 F3M1 F3M2 F3M3 F3M4 F3M5 F3M6 F3M7" + Environment.NewLine, txt);
			Assert.Contains("ligne 1\r\nligne 2", txt);
			Assert.Equal(400 * 10 * 4, donnees.Length);
			int va0 = 0;
			int micro = 0;
			// Each sample takes 40 bytes: the counter at offset 0 must equal the sample number,
			// VA0 is at 4 and F3M0, micro 24, at 8.
			for (int n = 0; n < 400; n++)
			{
				Assert.Equal(n, BitConverter.ToInt32(donnees, n * 40));
				va0 = Math.Max(va0, Math.Abs(BitConverter.ToInt32(donnees, n * 40 + 4)));
				micro = Math.Max(micro, Math.Abs(BitConverter.ToInt32(donnees, n * 40 + 8)));
			}
			// The stand-in's analog channel 0 peaks at 1000, micro 24 is far louder.
			Assert.InRange(va0, 900, 1000);
			Assert.True(micro > 10000);
		}
	}
}
