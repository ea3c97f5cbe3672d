using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MegamicrosACQ256
{
	public partial class Principale
	{
		// Samples per bulk transfer. With 4-byte words a transfer is nb_voies x 1024 bytes, a whole
		// number of USB 3 bulk packets, and no sample straddles two transfers.
		private const int ECH_PAR_TRANSFERT = 256;

		// The largest sample: counter, status, 4 analog channels and 256 micros.
		private const int VOIES_MAX = 262;

		// Kept in a static field so that the delegate lives as long as libusb may call it.
		private unsafe static readonly libusb_transfer_cb_fn rappel = new libusb_transfer_cb_fn(Principale.fin_transfert);

		public unsafe Principale()
		{
			this.InitializeComponent();
			// buf holds a command payload: the opcode and at most 4 argument bytes.
			this.buf = (byte*)Module1.fa(8u);
			this.R_jet = (int*)Module1.fa(512u);
			this.V_jet = (int*)Module1.fa(512u);
			this.B_jet = (int*)Module1.fa(512u);
			this.num_mic_valid = (int*)Module1.fa(1024u);
			this.creation_cases();
			this.creation_cases_VA();
			this.init_colorbar();
			Principale.txtBox_Info = this.textBox_Info;
			// libusb's timeout in ms: at the slowest rate, 2 000 Hz, the 8 transfers of 256 samples
			// in flight take 1.02 s to fill.
			Principale.TimeOut = 2000;
			// Until the box has answered, only Init can be used, as after a failed Init.
			for (int num = 0; num < 12; num++)
			{
				Principale.enabled[num] = false;
			}
			Principale.enabled[0] = true;
			this.enable();
		}

		private unsafe void listBox_Freq_Click(object sender, EventArgs e)
		{
			// The list shows one rate at a time: the one shown is the one sent.
			int num = this.listBox_Freq.TopIndex;
			*this.buf = 1;
			*(this.buf + 1) = (byte)Principale.FREQ[num];
			this.retour = (this.commande(1) == 2) ? 0 : -1;
			this.frequence = 500000f / Principale.FREQ[num];
			this.num_freq = num;
			this.clock_def = (this.retour == 0);
			// The count is the duration times the rate, so a new rate makes it stale.
			this.count_def = false;
			this.numericUpDown_Delay_ValueChanged(sender, e);
		}

		/// <summary>
		/// The box answers beyond USB only when samples come back: a short acquisition of the
		/// counter alone, at the fastest clock, must bring them all and in order.
		/// </summary>
		public unsafe int test_boitier()
		{
			uint nb_test = 1024u;
			*this.buf = 1;
			*(this.buf + 1) = (byte)Principale.FREQ[0];
			this.commande(1);
			this.frequence = 500000f / Principale.FREQ[0];
			*this.buf = 4;
			for (int num = 0; num < 4; num++)
			{
				*(this.buf + 1 + num) = (byte)(nb_test >> (8 * num));
			}
			this.commande(4);
			this.envoi_voies(true);
			this.acquisition(0);
			if (Principale.erreur_compteur || Principale.err_timeout || Principale.ntr != nb_test * 4UL)
			{
				return -1;
			}
			return 0;
		}

		private unsafe void button_Start_Click(object sender, EventArgs e)
		{
			if (Principale.record)
			{
				if (this.acqui_name == null)
				{
					this.button_Fichier_Click(sender, e);
					if (this.acqui_name == null)
					{
						return;
					}
				}
				// A comment still open is taken as it stands.
				if (this.groupBox_Comment.Visible)
				{
					this.button_Comment_Click(sender, e);
				}
			}
			if (!this.clock_def)
			{
				this.listBox_Freq_Click(sender, e);
			}
			if (!this.count_def)
			{
				this.calcul_count(sender, e);
			}
			if (this.retour != 0)
			{
				return;
			}
			this.envoi_voies(false);
			if (Principale.nb_voies == 0)
			{
				Principale.call_verb("Aucune voie sélectionnée\r\n", 0);
				return;
			}
			*this.buf = 6;
			*(this.buf + 1) = (byte)(this.radioButton_Float.Checked ? 1 : 0);
			this.commande(1);
			// Start's trigger byte has the encoding of button_Stop_Click: source, plus the edge or
			// level mode for a trigger.
			byte trig = 0;
			if (this.radioButton_Start_Trig1.Checked)
			{
				trig = 1;
			}
			else if (this.radioButton_Start_Trig2.Checked)
			{
				trig = 2;
			}
			if (trig != 0)
			{
				if (this.radioButton_Start_FD.Checked)
				{
					trig += 64;
				}
				else if (this.radioButton_Start_EH.Checked)
				{
					trig += 128;
				}
				else if (this.radioButton_Start_EB.Checked)
				{
					trig += 192;
				}
			}
			// While the box sends, only Stop, Abort and the info box can be used.
			for (int num = 0; num < 12; num++)
			{
				Principale.enabled[num] = false;
			}
			Principale.enabled[10] = true;
			Principale.enabled[11] = true;
			this.enable();
			this.affiche_cases(true);
			this.button_Stop.Show();
			this.panel_Stop.Show();
			this.button_Abort.Show();
			this.panel_Progress.Visible = (this.count != 0u);
			this.label_Duree_Ecoulee.Show();
			if (Principale.record)
			{
				this.ouverture_fichier();
			}
			this.acquisition(trig);
			if (this.file_open)
			{
				this.fermeture_fichier();
			}
			string bilan = string.Format("{0:G} échantillons reçus", Principale.ntr / (ulong)(4 * Principale.nb_voies));
			if (Principale.compteur)
			{
				bilan += Principale.erreur_compteur ? ", erreur de compteur" : ", compteur correct";
			}
			Principale.call_verb(bilan + "\r\n", 0);
			if (Principale.err_timeout)
			{
				Principale.call_verb("Time out : Megamicros 256 n'envoie plus de données !\r\n", 1);
			}
			this.affiche_cases(false);
			this.button_Stop.Hide();
			this.panel_Stop.Hide();
			this.button_Abort.Hide();
			this.panel_Progress.Hide();
			for (int num = 0; num < 12; num++)
			{
				Principale.enabled[num] = true;
			}
			Principale.enabled[10] = false;
			this.enable();
		}

		/// <summary>
		/// Sends each beam's mask, then beam 32 with the analog channels, the counter and the
		/// status, and fills nb_micros, num_mic_valid and nb_voies. The box test asks for the
		/// counter alone.
		/// </summary>
		private unsafe void envoi_voies(bool compteur_seul)
		{
			this.nb_micros = 0;
			*this.buf = 5;
			for (int num = 0; num < 32; num++)
			{
				int masque = 0;
				for (int num2 = 0; num2 < 8; num2++)
				{
					if (!compteur_seul && this.grid[num, num2].Checked)
					{
						masque |= 1 << num2;
						this.num_mic_valid[this.nb_micros] = num * 8 + num2;
						this.nb_micros++;
					}
				}
				*(this.buf + 1) = (byte)num;
				*(this.buf + 2) = (byte)masque;
				this.commande(2);
			}
			int autres = 0;
			int nb_va = 0;
			for (int num3 = 0; num3 < 4; num3++)
			{
				if (!compteur_seul && this.grid_VA[num3].Checked)
				{
					autres |= 1 << num3;
					nb_va++;
				}
			}
			Principale.compteur = compteur_seul || this.checkBox_Compteur.Checked;
			Principale.status = !compteur_seul && this.checkBox_Status.Checked;
			if (Principale.compteur)
			{
				autres |= 16;
			}
			if (Principale.status)
			{
				autres |= 32;
			}
			*(this.buf + 1) = 32;
			*(this.buf + 2) = (byte)autres;
			this.commande(2);
			Principale.nb_voies = (Principale.compteur ? 1 : 0) + (Principale.status ? 1 : 0) + nb_va + this.nb_micros;
		}

		/// <summary>
		/// One acquisition through the 8 bulk transfers: submits them, sends start with its
		/// trigger byte, then handles libusb's events until every transfer has come back, or at
		/// once on Abort or a time out. The transfers are then cancelled and freed.
		/// </summary>
		private unsafe void acquisition(byte trig)
		{
			GCHandle fenetre = GCHandle.Alloc(this);
			Principale.ntr = 0UL;
			Principale.ntw = 0UL;
			Principale.num_pkt = 0u;
			Principale.position_compteur = 0u;
			Principale.increment_compteur = 1;
			Principale.increment_position = Principale.nb_voies;
			Principale.erreur_compteur = false;
			Principale.err_timeout = false;
			Principale.fini = false;
			this.aborted = false;
			this.stopped = false;
			this.num_pkt_aff = 0u;
			// The levels are painted about ten times a second.
			this.n_pkt = (uint)Math.Max(1.0, Math.Floor(this.frequence / 10.0 / ECH_PAR_TRANSFERT));
			for (int num = 0; num < 8; num++)
			{
				if (Principale.buffers[num] == null)
				{
					Principale.buffers[num] = (sbyte*)Module1.fa(VOIES_MAX * 4 * ECH_PAR_TRANSFERT);
				}
				libusb_transfer* ptr = Module1.libusb_alloc_transfer(0);
				ptr->dev_handle = this.handle;
				ptr->endpoint = 129;
				ptr->type = Module1.LIBUSB_TRANSFER_TYPE_BULK;
				ptr->timeout = (uint)Principale.TimeOut;
				ptr->length = Principale.nb_voies * 4 * ECH_PAR_TRANSFERT;
				ptr->buffer = (byte*)Principale.buffers[num];
				ptr->callback = Marshal.GetFunctionPointerForDelegate(Principale.rappel);
				ptr->user_data = GCHandle.ToIntPtr(fenetre);
				Principale.transfert[num] = ptr;
				Principale.transf_arret[num] = false;
			}
			for (int num = 0; num < 8; num++)
			{
				Principale.soumission(num);
			}
			*this.buf = 2;
			*(this.buf + 1) = trig;
			this.commande(1);
			this.started = true;
			Stopwatch stopwatch = Stopwatch.StartNew();
			timeval timeval;
			timeval.tv_sec = 0;
			timeval.tv_usec = 50000;
			while (!Principale.fini && !Principale.err_timeout)
			{
				Module1.libusb_handle_events_timeout(null, &timeval);
				if (!Principale.test_init)
				{
					this.label_Duree_Ecoulee.Text = string.Format("Durée écoulée : {0:F1} s", stopwatch.Elapsed.TotalSeconds);
					if (this.count != 0u)
					{
						this.progressBar_Progress.Value = (int)Math.Min(100UL, Principale.ntr / (ulong)(4 * Principale.nb_voies) * 100UL / this.count);
					}
					// Stop and Abort are clicked from here.
					Application.DoEvents();
				}
				if (this.aborted)
				{
					this.arret(this, EventArgs.Empty);
					break;
				}
			}
			for (int num = 0; num < 8; num++)
			{
				if (!Principale.transf_arret[num])
				{
					Module1.libusb_cancel_transfer(Principale.transfert[num]);
				}
			}
			while (!Principale.fini)
			{
				Module1.libusb_handle_events_timeout(null, &timeval);
			}
			for (int num = 0; num < 8; num++)
			{
				Module1.libusb_free_transfer(Principale.transfert[num]);
				Principale.transfert[num] = null;
			}
			fenetre.Free();
			this.started = false;
		}

		/// <summary>
		/// Submits transfer i. pos_compteur[i] is the counter value that its first sample must
		/// carry, as transfers come back in the order they were submitted.
		/// </summary>
		private unsafe static void soumission(int i)
		{
			Principale.pos_compteur[i] = Principale.position_compteur;
			Principale.position_compteur += ECH_PAR_TRANSFERT;
			if (Module1.libusb_submit_transfer(Principale.transfert[i]) != 0)
			{
				Principale.arret_transfert(i);
			}
		}

		private unsafe static void arret_transfert(int i)
		{
			Principale.transf_arret[i] = true;
			Principale.fini = true;
			for (int num = 0; num < 8; num++)
			{
				Principale.fini &= Principale.transf_arret[num];
			}
		}

		/// <summary>
		/// libusb's callback: a full transfer is processed and submitted again; a short one means
		/// the box has stopped sending, and a cancelled or timed out one ends the acquisition.
		/// </summary>
		private unsafe static void fin_transfert(libusb_transfer* transfer)
		{
			Principale principale = (Principale)GCHandle.FromIntPtr(transfer->user_data).Target;
			int num = 0;
			while (Principale.transfert[num] != transfer)
			{
				num++;
			}
			int actual_length = transfer->actual_length;
			Principale.ntr += (ulong)actual_length;
			Principale.num_pkt++;
			if (actual_length > 0)
			{
				principale.traitement(num, actual_length);
			}
			if (transfer->status == Module1.LIBUSB_TRANSFER_TIMED_OUT)
			{
				Principale.err_timeout = true;
			}
			if (transfer->status == Module1.LIBUSB_TRANSFER_COMPLETED && actual_length == transfer->length && !principale.aborted)
			{
				Principale.soumission(num);
			}
			else
			{
				Principale.arret_transfert(num);
			}
		}

		/// <summary>
		/// The samples of transfer i: counter check, recording and, now and then, the levels.
		/// </summary>
		private unsafe void traitement(int i, int octets)
		{
			int* ptr = (int*)Principale.buffers[i];
			int nb_ech = octets / (4 * Principale.nb_voies);
			if (Principale.compteur)
			{
				// The counter is the first word of each sample and goes up by 1 from sample to
				// sample, across transfers too.
				uint attendu = Principale.pos_compteur[i];
				for (int num = 0; num < nb_ech; num++)
				{
					Principale.val_compteur = ptr[num * Principale.increment_position];
					if ((uint)Principale.val_compteur != attendu && !Principale.erreur_compteur)
					{
						Principale.erreur_compteur = true;
						if (!Principale.test_init)
						{
							Principale.call_verb(string.Format("Erreur compteur : {0:G} reçu, {1:G} attendu\r\n", Principale.val_compteur, attendu), 0);
						}
					}
					attendu += (uint)Principale.increment_compteur;
				}
			}
			if (this.file_open)
			{
				Principale.ntw += (ulong)Module1.fwrite(ptr, 1, (nuint)octets, Principale.Filep);
			}
			if (this.nb_micros > 0 && !Principale.test_init && Principale.num_pkt - this.num_pkt_aff >= this.n_pkt)
			{
				this.num_pkt_aff = Principale.num_pkt;
				this.niveaux(ptr, nb_ech);
			}
		}

		/// <summary>
		/// Paints each active micro's panel with the jet colour of its level: 20 log10 of the RMS
		/// of its samples, one unit being 0 dB, held to the colour bar's 0..120 dB.
		/// </summary>
		private unsafe void niveaux(int* mots, int nb_ech)
		{
			bool flottant = this.radioButton_Float.Checked;
			// The micros come last in each sample, after the counter, status and analog channels.
			int premier = Principale.nb_voies - this.nb_micros;
			for (int num = 0; num < this.nb_micros; num++)
			{
				double somme = 0.0;
				for (int num2 = 0; num2 < nb_ech; num2++)
				{
					int pos = num2 * Principale.nb_voies + premier + num;
					double valeur = flottant ? (double)((float*)mots)[pos] : (double)mots[pos];
					somme += valeur * valeur;
				}
				double db = 10.0 * Math.Log10(somme / nb_ech);
				int index = (int)(Math.Max(0.0, Math.Min(120.0, db)) * 127.0 / 120.0);
				int micro = this.num_mic_valid[num];
				this.grid_n[micro / 8, micro % 8].BackColor = Color.FromArgb(255, this.R_jet[index], this.V_jet[index], this.B_jet[index]);
			}
		}

		private void button_Fichier_Click(object sender, EventArgs e)
		{
			// Cancel keeps the file chosen before.
			if (this.saveFileDialog_Data.ShowDialog() == DialogResult.OK)
			{
				this.acqui_name = this.saveFileDialog_Data.FileName;
				Principale.call_verb("Fichier : " + this.acqui_name + "\r\n", 0);
			}
		}

		private void button_Comment_Click(object sender, EventArgs e)
		{
			// The first click opens the box; the next one closes it and keeps the text.
			if (!this.groupBox_Comment.Visible)
			{
				this.groupBox_Comment.Show();
				this.textBox_Comment.Focus();
				return;
			}
			this.groupBox_Comment.Hide();
			this.commentaire = this.textBox_Comment.Text;
			this.commentaires = (this.commentaire.Length > 0);
		}

		/// <summary>
		/// Opens the .dat for the callback's fwrite, and beside it the .txt that tells how to read
		/// it back: settings, channels in file order and comment.
		/// </summary>
		private unsafe void ouverture_fichier()
		{
			Principale.Filep = Module1.fopen(this.acqui_name, "wb");
			this.file_open = (Principale.Filep != null);
			if (!this.file_open)
			{
				Principale.call_verb("Impossible de créer " + this.acqui_name + "\r\n", 1);
				return;
			}
			this.log = new StreamWriter(Path.ChangeExtension(this.acqui_name, ".txt"));
			this.log.WriteLine("Fichier : " + Path.GetFileName(this.acqui_name));
			this.log.WriteLine("Date : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			this.log.WriteLine("Fréquence (Hz) : " + this.frequence.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (this.count != 0u)
			{
				this.log.WriteLine("Durée (s) : " + this.duree.ToString(System.Globalization.CultureInfo.InvariantCulture));
				this.log.WriteLine("Nombre d'échantillons demandé : " + this.count);
			}
			else
			{
				this.log.WriteLine("Durée : non définie");
			}
			this.log.WriteLine("Type de données : " + (this.radioButton_Float.Checked ? "Float (float32)" : "Integer (int32)"));
			this.log.WriteLine("Voies par échantillon (mots de 32 bits, little-endian) : " + Principale.nb_voies);
			string voies = "Voies :";
			if (Principale.compteur)
			{
				voies += " Compteur";
			}
			if (Principale.status)
			{
				voies += " Status";
			}
			for (int num = 0; num < 4; num++)
			{
				if (this.grid_VA[num].Checked)
				{
					voies += " VA" + num;
				}
			}
			for (int num2 = 0; num2 < this.nb_micros; num2++)
			{
				voies += string.Format(" F{0:G}M{1:G}", this.num_mic_valid[num2] / 8, this.num_mic_valid[num2] % 8);
			}
			this.log.WriteLine(voies);
			if (this.commentaires)
			{
				this.log.WriteLine("Commentaire :");
				this.log.WriteLine(this.commentaire);
			}
		}

		private unsafe void fermeture_fichier()
		{
			Module1.fclose(Principale.Filep);
			Principale.Filep = null;
			this.file_open = false;
			this.log.WriteLine("Nombre d'échantillons enregistrés : " + Principale.ntw / (ulong)(4 * Principale.nb_voies));
			this.log.Close();
			Principale.call_verb(string.Format("{0:G} octets écrits dans {1}\r\n", Principale.ntw, this.acqui_name), 0);
		}
	}
}
