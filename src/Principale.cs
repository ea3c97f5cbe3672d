/*
 * Main window of a Windows Forms front end that drives one USB device through libusb: it opens and
 * claims the device, sends vendor control commands to it, and lays out a 32 by 8 grid of selection
 * boxes. init_USB sets initialisation_FX3 only on a claimed link, and the reset and count paths
 * test that flag, calling init_USB again when it is unset. Commands are built in the shared
 * unmanaged buf, a command code byte followed by argument bytes, and are sent by commande through
 * write_command. The static enabled flags decide which control groups are usable;
 * button_Init_Click widens them only after initialise succeeds, and Dispose resets and releases
 * the device.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MegamicrosACQ256
{
	public partial class Principale : Form
	{
		/// <summary>
		/// Tears down the device link and the designer components. reset_micros runs first because
		/// it needs the open, claimed handle; the interface is then released, the handle closed and
		/// libusb shut down in that order.
		/// </summary>
		private unsafe void fc()
		{
			if (this.handle != null)
			{
				this.reset_micros();
				Module1.libusb_release_interface(this.handle, 0);
				Module1.libusb_close(this.handle);
				Module1.libusb_exit(0);
			}
			if (this.components != null)
			{
				Container components = this.components;
				if (components != null)
				{
					components.Dispose();
				}
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Sends one control transfer with request type 64, which libusb reads as host-to-device,
		/// vendor type, addressed to the device, with value and index both 0. libusb returns the
		/// number of bytes sent or a negative error code, and callers such as reset_micros compare
		/// that count with the length they asked for.
		/// </summary>
		public unsafe static int write_command(libusb_device_handle* udh, int request, byte* data, int length)
		{
			return Module1.libusb_control_transfer(udh, 64, (byte)request, 0, 0, data, (ushort)length, (uint)Principale.TimeOut);
		}

		/// <summary>
		/// Appends a message to the static info box; flag 1 also raises a modal alert, and every
		/// other flag value only appends.
		/// </summary>
		public static void call_verb(string verbose, int flag)
		{
			// Turns off the WinForms cross-thread check for the whole process before touching the
			// static text box.
			Control.CheckForIllegalCrossThreadCalls = false;
			switch (flag)
			{
			case 0:
				Principale.txtBox_Info.AppendText(verbose);
				break;
			case 1:
				Principale.txtBox_Info.AppendText(verbose);
				MessageBox.Show("Alerte : " + verbose, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				break;
			default:
				Principale.txtBox_Info.AppendText(verbose);
				break;
			}
		}

		/// <summary>
		/// Drops any earlier link, then opens the first device matching the fixed vendor and
		/// product id pair and claims interface 0. Returns 0 on success and -1 when no device is
		/// found or the claim fails; both failures report through call_verb with an alert.
		/// </summary>
		public unsafe int init_USB()
		{
			int result;
			int num = 0;
			if (this.handle != null)
			{
				Module1.libusb_release_interface(this.handle, 0);
				Module1.libusb_close(this.handle);
			}
			this.initialisation_FX3 = false;
			this.handle = null;
			// Only a non-null handle whose interface is claimed sets initialisation_FX3. Callers
			// test that flag rather than the return value.
			num = Module1.libusb_init(0);
			Module1.libusb_set_debug(null, 3);
			this.handle = Module1.libusb_open_device_with_vid_pid(null, 65063, 44033);
			if (this.handle != null)
			{
				num = Module1.libusb_claim_interface(this.handle, 0);
				// A refused claim (the interface held by another process, for one) leaves no
				// usable link: the handle is closed again.
				if (num != 0)
				{
					Principale.call_verb(string.Format("Liaison USB refusée (erreur {0:G}) !\r\n", num), 1);
					Module1.libusb_close(this.handle);
					this.handle = null;
					GC.KeepAlive(this);
					return -1;
				}
				Principale.call_verb("Liaison USB activée !\r\n", 0);
				this.initialisation_FX3 = true;
				GC.KeepAlive(this);
				result = 0;
			}
			else
			{
				Principale.call_verb("Pas de détection de Megamicros !\r\n", 1);
				GC.KeepAlive(this);
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Sends the command held in buf. The request number is 176 plus the argument count and the
		/// length is one code byte plus the arguments: commande(4) sends request 180 with 5 bytes,
		/// commande(0) request 176 with 1 byte.
		/// </summary>
		public unsafe int commande(int nb_arg)
		{
			int request = (byte)nb_arg + 176;
			return Principale.write_command(this.handle, request, this.buf, checked(nb_arg + 1));
		}

		/// <summary>
		/// Builds the selection grid inside groupBox_Micros: 32 columns of 8 boxes, one column box
		/// per column, one box per block of 8 columns and one box for everything. Column x is x0 +
		/// col*21 + block*8, so column 9 (block 1) sits at 88 + 189 + 8 = 285, and row 3 at y 45 +
		/// 57 = 102. All boxes start checked.
		/// </summary>
		public void creation_cases()
		{
			string nom = null;
			this.grid = new CheckBox[32, 8];
			this.grid_n = new Panel[32, 8];
			this.faisceaux_T = new CheckBox[32];
			this.bloc_T = new CheckBox[4];
			this.num_faisceaux = new Label[32];
			this.num_micros = new Label[9];
			this.paq_T = new CheckBox();
			int pas_x = 21;
			int pas_y = 19;
			int x0 = 88;
			int y0 = 45;
			int ecart_bloc = 8;
			for (int num = 0; num < 8; num++)
			{
				this.num_micros[num] = new Label();
				this.num_micros[num].Location = new Point(x0 - pas_x, y0 + num * pas_y);
				this.num_micros[num].Name = string.Format("Label_M{0:G}", num);
				this.num_micros[num].Text = string.Format("{0:G}", num);
				this.num_micros[num].Font = new Font(this.num_micros[num].Font.Name, 10f, this.num_micros[num].Font.Style, this.num_micros[num].Font.Unit);
				this.num_micros[num].Size = new Size(16, 16);
				this.groupBox_Micros.Controls.Add(this.num_micros[num]);
			}
			// The T label and the column boxes sit on row 9 (y = 216), leaving row 8 empty as a
			// gap below the grid.
			this.num_micros[8] = new Label();
			this.num_micros[8].Location = new Point(x0 - pas_x, y0 + pas_y * 9);
			this.num_micros[8].Name = "Label_MT";
			this.num_micros[8].Text = "T";
			this.num_micros[8].Font = new Font(this.num_micros[8].Font.Name, 10f, this.num_micros[8].Font.Style, this.num_micros[8].Font.Unit);
			this.num_micros[8].Size = new Size(16, 16);
			this.groupBox_Micros.Controls.Add(this.num_micros[8]);
			for (int num = 0; num < 32; num++)
			{
				int bloc = num / 8;
				for (int num2 = 0; num2 < 8; num2++)
				{
					this.grid[num, num2] = new CheckBox();
					this.grid[num, num2].Location = new Point(x0 + num * pas_x + bloc * ecart_bloc, y0 + num2 * pas_y);
					nom = string.Format("Case_{0:G}_{1:G}", num, num2);
					this.grid[num, num2].Name = nom;
					this.grid[num, num2].Size = new Size(16, 16);
					this.grid[num, num2].UseVisualStyleBackColor = true;
					this.grid[num, num2].Checked = true;
					this.groupBox_Micros.Controls.Add(this.grid[num, num2]);
					this.grid[num, num2].Click += new EventHandler(this.micro_valide);
					// Each grid box gets a white panel at the same position, hidden until
					// affiche_cases swaps it in for the box.
					this.grid_n[num, num2] = new Panel();
					this.grid_n[num, num2].Location = new Point(x0 + num * pas_x + bloc * ecart_bloc, y0 + num2 * pas_y);
					nom = string.Format("Case_n_{0:G}_{1:G}", num, num2);
					this.grid_n[num, num2].Name = nom;
					this.grid_n[num, num2].Size = new Size(16, 16);
					this.grid_n[num, num2].BackColor = Color.FromName("White");
					this.groupBox_Micros.Controls.Add(this.grid_n[num, num2]);
					this.grid_n[num, num2].Hide();
				}
				this.faisceaux_T[num] = new CheckBox();
				this.faisceaux_T[num].Location = new Point(x0 + num * pas_x + bloc * ecart_bloc, y0 + pas_y * 9);
				nom = string.Format("Faisceau_{0:G}", num);
				this.faisceaux_T[num].Name = nom;
				this.faisceaux_T[num].Size = new Size(16, 16);
				this.faisceaux_T[num].UseVisualStyleBackColor = true;
				this.faisceaux_T[num].Checked = true;
				this.groupBox_Micros.Controls.Add(this.faisceaux_T[num]);
				this.faisceaux_T[num].Click += new EventHandler(this.faisceaux_valide);
				this.num_faisceaux[num] = new Label();
				this.num_faisceaux[num].Location = new Point(x0 + num * pas_x + bloc * ecart_bloc, y0 - pas_y);
				this.num_faisceaux[num].Name = string.Format("Label_F{0:G}", num);
				this.num_faisceaux[num].Text = string.Format("{0:G}", num);
				this.num_faisceaux[num].Font = new Font(this.num_faisceaux[num].Font.Name, 8f, this.num_faisceaux[num].Font.Style, this.num_faisceaux[num].Font.Unit);
				this.num_faisceaux[num].Size = new Size(16, 16);
				this.groupBox_Micros.Controls.Add(this.num_faisceaux[num]);
				this.faisceaux_T[num].Click += new EventHandler(this.faisceaux_valide);
			}
			this.paq_T = new CheckBox();
			// The overall box goes after the last column: 88 + 32*21 + 3*8 = 784.
			this.paq_T.Location = new Point(x0 + pas_x * 32 + ecart_bloc * 3, y0 + pas_y * 9);
			this.paq_T.Name = "Tous";
			this.paq_T.Size = new Size(16, 16);
			this.paq_T.UseVisualStyleBackColor = true;
			this.paq_T.Checked = true;
			this.groupBox_Micros.Controls.Add(this.paq_T);
			this.paq_T.Click += new EventHandler(this.tout_valide);
			for (int num = 0; num < 4; num++)
			{
				this.bloc_T[num] = new CheckBox();
				// Block boxes sit on row 10 under the fifth column of their block: block 1 is at
				// 88 + 12*21 + 8 = 348.
				this.bloc_T[num].Location = new Point(x0 + (num * 8 + 4) * pas_x + num * ecart_bloc, y0 + pas_y * 10);
				nom = string.Format("Bloc_{0:G}", num);
				this.bloc_T[num].Name = nom;
				this.bloc_T[num].Size = new Size(16, 16);
				this.bloc_T[num].UseVisualStyleBackColor = true;
				this.bloc_T[num].Checked = true;
				this.groupBox_Micros.Controls.Add(this.bloc_T[num]);
				this.bloc_T[num].Click += new EventHandler(this.blocs_valide);
			}
		}

		/// <summary>
		/// With niv true, hides every selection box and shows the white panels (repainted white
		/// each time) and the dB colour scale; with niv false it restores the boxes, hides the
		/// panels and the scale, and resets the progress bar to 0.
		/// </summary>
		public void affiche_cases([MarshalAs(UnmanagedType.U1)] bool niv)
		{
			checked
			{
				if (niv)
				{
					for (int num = 0; num < 32; num++)
					{
						for (int num4 = 0; num4 < 8; num4++)
						{
							this.grid[num, num4].Hide();
						}
						this.faisceaux_T[num].Hide();
						this.num_micros[8].Hide();
					}
					for (int num7 = 0; num7 < 4; num7++)
					{
						this.bloc_T[num7].Hide();
					}
					this.paq_T.Hide();
					for (int num = 0; num < 32; num++)
					{
						for (int num4 = 0; num4 < 8; num4++)
						{
							this.grid_n[num, num4].Show();
							Color backColor = Color.FromName("White");
							this.grid_n[num, num4].BackColor = backColor;
						}
					}
					this.panel_dB.Show();
				}
				else
				{
					for (int num = 0; num < 32; num++)
					{
						for (int num4 = 0; num4 < 8; num4++)
						{
							this.grid[num, num4].Show();
						}
						this.faisceaux_T[num].Show();
						this.num_micros[8].Show();
					}
					for (int num8 = 0; num8 < 4; num8++)
					{
						this.bloc_T[num8].Show();
					}
					this.paq_T.Show();
					for (int num = 0; num < 32; num++)
					{
						for (int num4 = 0; num4 < 8; num4++)
						{
							this.grid_n[num, num4].Hide();
						}
					}
					this.panel_dB.Hide();
					this.progressBar_Progress.Value = 0;
				}
			}
		}

		/// <summary>
		/// Handles a column box click: copies its state to the column's 8 grid boxes, then
		/// recomputes each block box as the AND of its 8 column boxes and the overall box as the
		/// AND of the 4 blocks.
		/// </summary>
		public void faisceaux_valide(object sender, EventArgs e)
		{
			int index = 0;
			CheckBox checkBox = (CheckBox)sender;
			for (int num = 0; num < 32; num++)
			{
				if (checkBox == this.faisceaux_T[num])
				{
					index = num;
					break;
				}
			}
			this.faisceaux_T[index].Checked = checkBox.Checked;
			for (int num2 = 0; num2 < 8; num2++)
			{
				this.grid[index, num2].Checked = checkBox.Checked;
			}
			this.paq_T.Checked = true;
			for (int num3 = 0; num3 < 4; num3++)
			{
				this.bloc_T[num3].Checked = true;
				for (int num4 = num3 * 8; num4 < (num3 + 1) * 8; num4++)
				{
					if (!this.faisceaux_T[num4].Checked)
					{
						this.bloc_T[num3].Checked = false;
					}
				}
				if (!this.bloc_T[num3].Checked)
				{
					this.paq_T.Checked = false;
				}
			}
		}

		/// <summary>
		/// Handles a block box click: copies its state to the block's 8 column boxes and their 64
		/// grid boxes, then sets the overall box from all 32 column boxes. The other block boxes
		/// are left as they were.
		/// </summary>
		public void blocs_valide(object sender, EventArgs e)
		{
			int index = 0;
			CheckBox checkBox = (CheckBox)sender;
			for (int num = 0; num < 4; num++)
			{
				if (checkBox == this.bloc_T[num])
				{
					index = num;
					break;
				}
			}
			this.bloc_T[index].Checked = checkBox.Checked;
			for (int num2 = index * 8; num2 < index * 8 + 8; num2++)
			{
				this.faisceaux_T[num2].Checked = checkBox.Checked;
				for (int num3 = 0; num3 < 8; num3++)
				{
					this.grid[num2, num3].Checked = checkBox.Checked;
				}
			}
			this.paq_T.Checked = true;
			for (int num4 = 0; num4 < 32; num4++)
			{
				if (!this.faisceaux_T[num4].Checked)
				{
					this.paq_T.Checked = false;
				}
			}
		}

		/// <summary>
		/// Copies the overall box's state to all 32 column boxes, all 256 grid boxes and all 4
		/// block boxes.
		/// </summary>
		public void tout_valide(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			for (int num = 0; num < 32; num++)
			{
				this.faisceaux_T[num].Checked = checkBox.Checked;
				for (int num2 = 0; num2 < 8; num2++)
				{
					this.grid[num, num2].Checked = checkBox.Checked;
				}
			}
			for (int num3 = 0; num3 < 4; num3++)
			{
				this.bloc_T[num3].Checked = checkBox.Checked;
			}
		}

		/// <summary>
		/// Handles a single grid box click: finds its column, sets the column box to the AND of its
		/// 8 boxes, then recomputes blocks and the overall box as faisceaux_valide does. If the
		/// sender is not found, index stays 0 and column 0 is recomputed.
		/// </summary>
		public void micro_valide(object sender, EventArgs e)
		{
			int index = 0;
			CheckBox checkBox = (CheckBox)sender;
			for (int num = 0; num < 32; num++)
			{
				for (int num2 = 0; num2 < 8; num2++)
				{
					if (checkBox == this.grid[num, num2])
					{
						index = num;
						break;
					}
				}
			}
			this.faisceaux_T[index].Checked = true;
			for (int num3 = 0; num3 < 8; num3++)
			{
				if (!this.grid[index, num3].Checked)
				{
					this.faisceaux_T[index].Checked = false;
				}
			}
			this.paq_T.Checked = true;
			for (int num4 = 0; num4 < 4; num4++)
			{
				this.bloc_T[num4].Checked = true;
				for (int num5 = num4 * 8; num5 < (num4 + 1) * 8; num5++)
				{
					if (!this.faisceaux_T[num5].Checked)
					{
						this.bloc_T[num4].Checked = false;
					}
				}
				if (!this.bloc_T[num4].Checked)
				{
					this.paq_T.Checked = false;
				}
			}
		}

		/// <summary>
		/// Applies the 12 static enabled flags to the control groups. Some flags drive two
		/// controls: 2 the duration panel and its checkbox, 6 the file and comment buttons, 7 the
		/// grid and analogue channel groups, 9 and 10 the start and stop pairs.
		/// </summary>
		public void enable()
		{
			this.button_Init.Enabled = Principale.enabled[0];
			this.panel_Init.Enabled = Principale.enabled[1];
			this.panel_Duree.Enabled = Principale.enabled[2];
			this.checkBox_Definie.Enabled = Principale.enabled[2];
			this.checkBox_Compteur.Enabled = Principale.enabled[3];
			this.groupBox_Data_Type.Enabled = Principale.enabled[4];
			this.checkBox_Record.Enabled = Principale.enabled[5];
			this.button_Fichier.Enabled = Principale.enabled[6];
			this.button_Comment.Enabled = Principale.enabled[6];
			this.checkBox_Test.Enabled = Principale.enabled[8];
			this.groupBox_Test.Enabled = Principale.enabled[8];
			this.button_Start.Enabled = Principale.enabled[9];
			this.panel_Start.Enabled = Principale.enabled[9];
			this.panel_Stop.Enabled = Principale.enabled[10];
			this.button_Stop.Enabled = Principale.enabled[10];
			this.groupBox_Micros.Enabled = Principale.enabled[7];
			this.groupBox_VA.Enabled = Principale.enabled[7];
			this.textBox_Info.Enabled = Principale.enabled[11];
		}

		/// <summary>
		/// Sends the sample count for a timed acquisition as command 4 with a 4-byte argument. The
		/// link is opened first if needed, and the frequency step runs when no clock has been set;
		/// retour is tested again after that step.
		/// </summary>
		public unsafe void calcul_count(object sender, EventArgs e)
		{
			int num = 4;
			if (!this.initialisation_FX3)
			{
				this.retour = this.init_USB();
			}
			if (this.retour != 0)
			{
				return;
			}
			if (!this.clock_def)
			{
				this.listBox_Freq_Click(sender, e);
			}
			if (this.retour == 0)
			{
				decimal d = this.numericUpDown_Duree.Value;
				this.duree = (float)decimal.ToDouble(d);
				// count is duree * 10 * frequence truncated, then divided by 10: with duree 2.5
				// and frequence 20000 this gives 500000 / 10 = 50000.
				this.count = (uint)((ulong)(this.duree * 10.0 * this.frequence) / 10UL);
				if (!this.checkBox_Definie.Checked)
				{
					// An unchecked duration sends a count of 0.
					this.count = 0U;
				}
				*this.buf = 4;
				*(this.buf + 1) = (byte)(this.count & 255u);
				*(this.buf + 2) = (byte)((this.count & 65280u) >> 8);
				*(this.buf + 3) = (byte)((this.count & 16711680u) >> 16);
				*(this.buf + 4) = (byte)((this.count & 4278190080u) >> 24);
				this.commande(num);
				this.count_def = true;
			}
		}

		/// <summary>
		/// Fills the 128-entry red, green and blue tables, which must each hold 128 ints, with a
		/// blue-to-cyan-to-yellow-to-red scale and paints it into pictureBox_ColorBar, entry 0 at
		/// the bottom.
		/// </summary>
		public unsafe void init_colorbar()
		{
			checked
			{
				for (int num = 0; num < 128; num++)
				{
					this.R_jet[num] = 0;
					this.V_jet[num] = 0;
					this.B_jet[num] = 0;
				}
				// Steps of 8 from a 0 neighbour: red rises from 8 at entry 47 to 248 at 77, is 255
				// from 78 to 110, then falls from 247 to 119 at 127.
				for (int num = 47; num < 78; num++)
				{
					this.R_jet[num] = this.R_jet[num - 1] + 8;
				}
				for (int num = 78; num < 111; num++)
				{
					this.R_jet[num] = 255;
				}
				for (int num = 111; num < 128; num++)
				{
					this.R_jet[num] = this.R_jet[num - 1] - 8;
				}
				// Green rises from 8 at 15 to 248 at 45, holds 255 to 78, then falls to 7 at 109;
				// blue rises from 143 to 255 over 0 to 14, holds 255 to 46, then falls to 7 at 77.
				for (int num = 15; num < 46; num++)
				{
					this.V_jet[num] = this.V_jet[num - 1] + 8;
				}
				for (int num = 46; num < 79; num++)
				{
					this.V_jet[num] = 255;
				}
				for (int num = 79; num < 110; num++)
				{
					this.V_jet[num] = this.V_jet[num - 1] - 8;
				}
				for (int num = 0; num < 15; num++)
				{
					this.B_jet[num] = num * 8 + 143;
				}
				for (int num = 15; num < 47; num++)
				{
					this.B_jet[num] = 255;
				}
				for (int num = 47; num < 78; num++)
				{
					this.B_jet[num] = this.B_jet[num - 1] - 8;
				}
				// The bitmap takes the picture box size, and row 127 - num must exist, so the box
				// has to be at least 128 pixels high.
				Bitmap bitmap = new Bitmap(this.pictureBox_ColorBar.Width, this.pictureBox_ColorBar.Height);
				for (int num = 0; num < 128; num++)
				{
					Color color = Color.FromArgb(255, this.R_jet[num], this.V_jet[num], this.B_jet[num]);
					for (int num4 = 0; num4 < this.pictureBox_ColorBar.Width; num4++)
					{
						bitmap.SetPixel(num4, 127 - num, color);
					}
				}
				this.pictureBox_ColorBar.Image = bitmap;
				this.pictureBox_ColorBar.Refresh();
			}
		}

		/// <summary>
		/// Sends command 0 (request 176, one byte). The acquisition state flags are cleared whether
		/// or not the transfer succeeds; the result is 0 only when libusb reports exactly 1 byte
		/// sent, and -1 when there is no link.
		/// </summary>
		public unsafe int reset_micros()
		{
			int result;
			int num = 0;
			if (!this.initialisation_FX3)
			{
				this.init_USB();
			}
			if (!this.initialisation_FX3)
			{
				result = -1;
			}
			else
			{
				*this.buf = 0;
				if (Principale.test)
				{
					Principale.call_verb("\r\nReset B0\r\n", 0);
				}
				checked
				{
					int num2 = this.commande(num);
					this.initialisation = true;
					this.clock_def = false;
					this.count_def = false;
					this.started = false;
					if (num2 == num + 1)
					{
						result = 0;
					}
					else
					{
						result = -1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Runs the reset sequence FX3, pseudo-hard, micros, pseudo-hard, FX3 with a 10 ms pause
		/// after each, then checks the device with test_boitier while test_init is set. On success
		/// it clears the acquisition state and reloads test and record from their checkboxes; it
		/// returns -1 if the first reset found no link or the device did not answer.
		/// </summary>
		public int initialise()
		{
			int result;
			checked
			{
				int num = 10;
				this.button_Reset_FX3_Click(this, null);
				if (!this.initialisation_FX3)
				{
					result = -1;
				}
				else
				{
					Thread.Sleep(num);
					this.button_Reset_PH_Click(this, null);
					Thread.Sleep(num);
					this.button_Reset_Micros_Click(this, null);
					Thread.Sleep(num);
					this.button_Reset_PH_Click(this, null);
					Thread.Sleep(num);
					this.button_Reset_FX3_Click(this, null);
					Thread.Sleep(num);
					Principale.test_init = true;
					if (this.test_boitier() != 0)
					{
						Principale.call_verb("Megamicros 256 ne répond pas ! \r\nVérifier l'alimentation !\r\n", 1);
						Principale.test_init = false;
						GC.KeepAlive(this);
						result = -1;
					}
					else
					{
						Principale.test = this.checkBox_Test.Checked;
						Principale.test_init = false;
						Principale.call_verb("Megamicros 256 détecté `\r\n\r\n", 0);
						this.clock_def = false;
						this.num_freq = -1;
						this.count_def = false;
						this.started = false;
						this.stopped = false;
						this.file_open = false;
						Principale.record = this.checkBox_Record.Checked;
						GC.KeepAlive(this);
						result = 0;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Lays out 4 analogue channel boxes in a 2 by 2 grid: index % 2 picks the column and index
		/// / 2 the row, so VA 3 is at (80, 50).
		/// </summary>
		public void creation_cases_VA()
		{
			this.grid_VA = new CheckBox[4];
			checked
			{
				int num = 10;
				int num2 = 20;
				int num3 = 60;
				int num4 = 24;
				int num5 = 70;
				int num6 = 30;
				for (int num7 = 0; num7 < 4; num7++)
				{
					this.grid_VA[num7] = new CheckBox();
					Point location = new Point(num + num7 % 2 * num5, num2 + num7 / 2 * num6);
					this.grid_VA[num7].Location = location;
					Size size = new Size(num3, num4);
					this.grid_VA[num7].Size = size;
					this.grid_VA[num7].UseVisualStyleBackColor = true;
					this.grid_VA[num7].Font = new Font("Century Gothic", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.grid_VA[num7].Text = string.Format("VA {0:G}", num7);
					this.groupBox_VA.Controls.Add(this.grid_VA[num7]);
				}
			}
		}

		/// <summary>
		/// Forces a software stop: the stop source is switched to Soft before button_Stop_Click
		/// builds its command, so no trigger is waited for.
		/// </summary>
		public void arret(object sender, EventArgs e)
		{
			if (!this.radioButton_Stop_Soft.Checked)
			{
				this.radioButton_Stop_Soft.Checked = true;
				this.radioButton_Stop_Soft_CheckedChanged(this, e);
			}
			this.button_Stop_Click(this, e);
		}

		/// <summary>
		/// The finally block makes base.Dispose run even if the USB teardown in fc throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			try
			{
				if (disposing)
				{
					this.fc();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Designer setup of every fixed control. The duration spinner runs 0 to 300 in steps of
		/// 0.1 (the decimal with scale 1) and starts at 5; the delay spinner runs 0 to 16 and
		/// starts at 10. The 17 frequency labels line up by position with FREQ and DELAY.
		/// </summary>
		public void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Principale));
			this.pictureBox_CALBETOR = new PictureBox();
			this.pictureBox_ZENRINEX = new PictureBox();
			this.panel_Init = new Panel();
			this.listBox_Freq = new ListBox();
			this.label_Init = new Label();
			this.checkBox_Record = new CheckBox();
			this.button_Init = new Button();
			this.groupBox_Data_Type = new GroupBox();
			this.radioButton_Float = new RadioButton();
			this.radioButton_Integer = new RadioButton();
			this.checkBox_Compteur = new CheckBox();
			this.checkBox_Definie = new CheckBox();
			this.button_Fichier = new Button();
			this.panel_Duree = new Panel();
			this.numericUpDown_Duree = new NumericUpDown();
			this.label_Duree = new Label();
			this.button_Start = new Button();
			this.button_Stop = new Button();
			this.checkBox_Test = new CheckBox();
			this.groupBox_Test = new GroupBox();
			this.groupBox_Delay = new GroupBox();
			this.numericUpDown_Delay = new NumericUpDown();
			this.button_Reset_PH = new Button();
			this.button_Reset_FX3 = new Button();
			this.button_Reset_Micros = new Button();
			this.checkBox_Status = new CheckBox();
			this.groupBox_Micros = new GroupBox();
			this.panel_dB = new Panel();
			this.label1 = new Label();
			this.label_60 = new Label();
			this.label_120 = new Label();
			this.pictureBox_ColorBar = new PictureBox();
			this.label_Micros_1 = new Label();
			this.label_Faisceaux = new Label();
			this.button_Comment = new Button();
			this.groupBox_Comment = new GroupBox();
			this.textBox_Comment = new TextBox();
			this.textBox_Info = new TextBox();
			this.panel_Progress = new Panel();
			this.label_Progress = new Label();
			this.progressBar_Progress = new ProgressBar();
			this.saveFileDialog_Data = new SaveFileDialog();
			this.panel_Start = new Panel();
			this.groupBox_Start_Trig_Mode = new GroupBox();
			this.radioButton_Start_EB = new RadioButton();
			this.radioButton_Start_EH = new RadioButton();
			this.radioButton_Start_FD = new RadioButton();
			this.radioButton_Start_FM = new RadioButton();
			this.groupBox_Start_Trig = new GroupBox();
			this.radioButton_Start_Trig2 = new RadioButton();
			this.radioButton_Start_Trig1 = new RadioButton();
			this.radioButton_Start_Soft = new RadioButton();
			this.button_Abort = new Button();
			this.label_Duree_Ecoulee = new Label();
			this.groupBox_VA = new GroupBox();
			this.panel_Stop = new Panel();
			this.groupBox_Stop_Trig_Mode = new GroupBox();
			this.radioButton_Stop_EB = new RadioButton();
			this.radioButton_Stop_EH = new RadioButton();
			this.radioButton_Stop_FD = new RadioButton();
			this.radioButton_Stop_FM = new RadioButton();
			this.groupBox_Stop_Trig = new GroupBox();
			this.radioButton_Stop_Trig2 = new RadioButton();
			this.radioButton_Stop_Trig1 = new RadioButton();
			this.radioButton_Stop_Soft = new RadioButton();
			((ISupportInitialize)this.pictureBox_CALBETOR).BeginInit();
			((ISupportInitialize)this.pictureBox_ZENRINEX).BeginInit();
			this.panel_Init.SuspendLayout();
			this.groupBox_Data_Type.SuspendLayout();
			this.panel_Duree.SuspendLayout();
			((ISupportInitialize)this.numericUpDown_Duree).BeginInit();
			this.groupBox_Test.SuspendLayout();
			this.groupBox_Delay.SuspendLayout();
			((ISupportInitialize)this.numericUpDown_Delay).BeginInit();
			this.groupBox_Micros.SuspendLayout();
			this.panel_dB.SuspendLayout();
			((ISupportInitialize)this.pictureBox_ColorBar).BeginInit();
			this.groupBox_Comment.SuspendLayout();
			this.panel_Progress.SuspendLayout();
			this.panel_Start.SuspendLayout();
			this.groupBox_Start_Trig_Mode.SuspendLayout();
			this.groupBox_Start_Trig.SuspendLayout();
			this.panel_Stop.SuspendLayout();
			this.groupBox_Stop_Trig_Mode.SuspendLayout();
			this.groupBox_Stop_Trig.SuspendLayout();
			checked
			{
				this.SuspendLayout();
				this.pictureBox_CALBETOR.Image = (Image)componentResourceManager.GetObject("pictureBox_CALBETOR.Image");
				this.pictureBox_CALBETOR.Location = new Point(6, 11);
				this.pictureBox_CALBETOR.Name = "pictureBox_CALBETOR";
				this.pictureBox_CALBETOR.Size = new Size(173, 58);
				this.pictureBox_CALBETOR.SizeMode = PictureBoxSizeMode.Zoom;
				this.pictureBox_CALBETOR.TabIndex = 0;
				this.pictureBox_CALBETOR.TabStop = false;
				this.pictureBox_ZENRINEX.Image = (Image)componentResourceManager.GetObject("pictureBox_ZENRINEX.Image");
				this.pictureBox_ZENRINEX.Location = new Point(238, 6);
				this.pictureBox_ZENRINEX.Name = "pictureBox_ZENRINEX";
				this.pictureBox_ZENRINEX.Size = new Size(70, 67);
				this.pictureBox_ZENRINEX.SizeMode = PictureBoxSizeMode.Zoom;
				this.pictureBox_ZENRINEX.TabIndex = 1;
				this.pictureBox_ZENRINEX.TabStop = false;
				this.panel_Init.Controls.Add(this.listBox_Freq);
				this.panel_Init.Controls.Add(this.label_Init);
				this.panel_Init.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.panel_Init.Location = new Point(6, 80);
				this.panel_Init.Name = "panel_Init";
				this.panel_Init.Size = new Size(217, 51);
				this.panel_Init.TabIndex = 13;
				this.listBox_Freq.FormattingEnabled = true;
				this.listBox_Freq.ItemHeight = 19;
				this.listBox_Freq.Items.AddRange(new object[]
				{
					" 50 000",
					" 45 454",
					" 41 667",
					" 38 461",
					" 35 714",
					" 33 333",
					" 31 250   ",
					" 25 000   ",
					" 20 000   ",
					" 12 500   ",
					" 10 000   ",
					" 6 250   ",
					" 5 000   ",
					" 4 000   ",
					" 3 125   ",
					" 2 500   ",
					" 2 000"
				});
				this.listBox_Freq.Location = new Point(128, 14);
				this.listBox_Freq.Name = "listBox_Freq";
				this.listBox_Freq.Size = new Size(78, 23);
				this.listBox_Freq.TabIndex = 2;
				this.listBox_Freq.Click += new EventHandler(this.listBox_Freq_Click);
				this.label_Init.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.label_Init.Location = new Point(3, 11);
				this.label_Init.Name = "label_Init";
				this.label_Init.Size = new Size(212, 27);
				this.label_Init.TabIndex = 0;
				this.label_Init.Text = "Fréquence (Hz)";
				this.label_Init.TextAlign = ContentAlignment.MiddleLeft;
				this.checkBox_Record.AutoSize = true;
				this.checkBox_Record.Font = new Font("Century Gothic", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.checkBox_Record.Location = new Point(18, 461);
				this.checkBox_Record.Name = "checkBox_Record";
				this.checkBox_Record.Size = new Size(165, 27);
				this.checkBox_Record.TabIndex = 35;
				this.checkBox_Record.Text = "Enregistrement";
				this.checkBox_Record.UseVisualStyleBackColor = true;
				this.checkBox_Record.CheckedChanged += new EventHandler(this.checkBox_Record_CheckedChanged);
				this.button_Init.Font = new Font("Century Gothic", 16f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Init.Location = new Point(238, 80);
				this.button_Init.Margin = new Padding(3, 4, 3, 4);
				this.button_Init.Name = "button_Init";
				this.button_Init.Size = new Size(167, 52);
				this.button_Init.TabIndex = 34;
				this.button_Init.Text = "Init";
				this.button_Init.UseVisualStyleBackColor = true;
				this.button_Init.Click += new EventHandler(this.button_Init_Click);
				this.groupBox_Data_Type.Controls.Add(this.radioButton_Float);
				this.groupBox_Data_Type.Controls.Add(this.radioButton_Integer);
				this.groupBox_Data_Type.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_Data_Type.Location = new Point(7, 109);
				this.groupBox_Data_Type.Name = "groupBox_Data_Type";
				this.groupBox_Data_Type.Size = new Size(154, 66);
				this.groupBox_Data_Type.TabIndex = 33;
				this.groupBox_Data_Type.TabStop = false;
				this.groupBox_Data_Type.Text = "Data Type";
				this.radioButton_Float.AutoSize = true;
				this.radioButton_Float.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Float.Location = new Point(85, 26);
				this.radioButton_Float.Name = "radioButton_Float";
				this.radioButton_Float.Size = new Size(64, 23);
				this.radioButton_Float.TabIndex = 1;
				this.radioButton_Float.Text = "Float";
				this.radioButton_Float.UseVisualStyleBackColor = true;
				this.radioButton_Integer.AutoSize = true;
				this.radioButton_Integer.Checked = true;
				this.radioButton_Integer.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Integer.Location = new Point(6, 26);
				this.radioButton_Integer.Name = "radioButton_Integer";
				this.radioButton_Integer.Size = new Size(81, 23);
				this.radioButton_Integer.TabIndex = 0;
				this.radioButton_Integer.TabStop = true;
				this.radioButton_Integer.Text = "Integer";
				this.radioButton_Integer.UseVisualStyleBackColor = true;
				this.checkBox_Compteur.AutoSize = true;
				this.checkBox_Compteur.Checked = true;
				this.checkBox_Compteur.CheckState = CheckState.Checked;
				this.checkBox_Compteur.Font = new Font("Century Gothic", 12f, FontStyle.Bold);
				this.checkBox_Compteur.Location = new Point(198, 130);
				this.checkBox_Compteur.Name = "checkBox_Compteur";
				this.checkBox_Compteur.Size = new Size(106, 23);
				this.checkBox_Compteur.TabIndex = 30;
				this.checkBox_Compteur.Text = "Compteur";
				this.checkBox_Compteur.UseVisualStyleBackColor = true;
				this.checkBox_Definie.AutoSize = true;
				this.checkBox_Definie.Checked = true;
				this.checkBox_Definie.CheckState = CheckState.Checked;
				this.checkBox_Definie.Font = new Font("Century Gothic", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.checkBox_Definie.Location = new Point(238, 151);
				this.checkBox_Definie.Name = "checkBox_Definie";
				this.checkBox_Definie.Size = new Size(151, 27);
				this.checkBox_Definie.TabIndex = 32;
				this.checkBox_Definie.Text = "Durée définie";
				this.checkBox_Definie.UseVisualStyleBackColor = true;
				this.checkBox_Definie.CheckedChanged += new EventHandler(this.checkBox_Definie_CheckedChanged);
				this.button_Fichier.Font = new Font("Century Gothic", 16f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Fichier.Location = new Point(238, 461);
				this.button_Fichier.Margin = new Padding(3, 4, 3, 4);
				this.button_Fichier.Name = "button_Fichier";
				this.button_Fichier.Size = new Size(167, 52);
				this.button_Fichier.TabIndex = 31;
				this.button_Fichier.Text = "Fichier";
				this.button_Fichier.UseVisualStyleBackColor = true;
				this.button_Fichier.Click += new EventHandler(this.button_Fichier_Click);
				this.panel_Duree.Controls.Add(this.numericUpDown_Duree);
				this.panel_Duree.Controls.Add(this.label_Duree);
				this.panel_Duree.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.panel_Duree.Location = new Point(6, 137);
				this.panel_Duree.Name = "panel_Duree";
				this.panel_Duree.Size = new Size(217, 51);
				this.panel_Duree.TabIndex = 29;
				this.numericUpDown_Duree.DecimalPlaces = 1;
				this.numericUpDown_Duree.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.numericUpDown_Duree.Increment = new decimal(new int[]
				{
					1,
					0,
					0,
					65536
				});
				this.numericUpDown_Duree.Location = new Point(80, 14);
				this.numericUpDown_Duree.Maximum = new decimal(new int[]
				{
					300,
					0,
					0,
					0
				});
				this.numericUpDown_Duree.Name = "numericUpDown_Duree";
				this.numericUpDown_Duree.Size = new Size(93, 27);
				this.numericUpDown_Duree.TabIndex = 1;
				this.numericUpDown_Duree.Value = new decimal(new int[]
				{
					5,
					0,
					0,
					0
				});
				this.numericUpDown_Duree.ValueChanged += new EventHandler(this.numericUpDown_Duree_ValueChanged);
				this.label_Duree.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.label_Duree.Location = new Point(4, 12);
				this.label_Duree.Name = "label_Duree";
				this.label_Duree.Size = new Size(196, 27);
				this.label_Duree.TabIndex = 1;
				this.label_Duree.Text = "Durée (s)";
				this.label_Duree.TextAlign = ContentAlignment.MiddleLeft;
				this.button_Start.Font = new Font("Century Gothic", 16f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Start.Location = new Point(6, 199);
				this.button_Start.Margin = new Padding(3, 4, 3, 4);
				this.button_Start.Name = "button_Start";
				this.button_Start.Size = new Size(167, 52);
				this.button_Start.TabIndex = 28;
				this.button_Start.Text = "Start";
				this.button_Start.UseVisualStyleBackColor = true;
				this.button_Start.Click += new EventHandler(this.button_Start_Click);
				this.button_Stop.Font = new Font("Century Gothic", 16f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Stop.Location = new Point(6, 317);
				this.button_Stop.Margin = new Padding(3, 4, 3, 4);
				this.button_Stop.Name = "button_Stop";
				this.button_Stop.Size = new Size(167, 52);
				this.button_Stop.TabIndex = 27;
				this.button_Stop.Text = "Stop";
				this.button_Stop.UseVisualStyleBackColor = true;
				this.button_Stop.Visible = false;
				this.button_Stop.Click += new EventHandler(this.button_Stop_Click);
				this.checkBox_Test.AutoSize = true;
				this.checkBox_Test.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.checkBox_Test.Location = new Point(19, 538);
				this.checkBox_Test.Name = "checkBox_Test";
				this.checkBox_Test.Size = new Size(138, 23);
				this.checkBox_Test.TabIndex = 37;
				this.checkBox_Test.Text = "Mode avancé";
				this.checkBox_Test.UseVisualStyleBackColor = true;
				this.checkBox_Test.CheckedChanged += new EventHandler(this.checkBox_Test_CheckedChanged);
				this.groupBox_Test.Controls.Add(this.groupBox_Delay);
				this.groupBox_Test.Controls.Add(this.button_Reset_PH);
				this.groupBox_Test.Controls.Add(this.button_Reset_FX3);
				this.groupBox_Test.Controls.Add(this.button_Reset_Micros);
				this.groupBox_Test.Controls.Add(this.checkBox_Status);
				this.groupBox_Test.Controls.Add(this.checkBox_Compteur);
				this.groupBox_Test.Controls.Add(this.groupBox_Data_Type);
				this.groupBox_Test.Font = new Font("Century Gothic", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_Test.Location = new Point(12, 573);
				this.groupBox_Test.Name = "groupBox_Test";
				this.groupBox_Test.Size = new Size(391, 190);
				this.groupBox_Test.TabIndex = 36;
				this.groupBox_Test.TabStop = false;
				this.groupBox_Test.Text = "Mode avancé";
				this.groupBox_Test.Visible = false;
				this.groupBox_Delay.Controls.Add(this.numericUpDown_Delay);
				this.groupBox_Delay.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_Delay.Location = new Point(198, 70);
				this.groupBox_Delay.Name = "groupBox_Delay";
				this.groupBox_Delay.Size = new Size(190, 49);
				this.groupBox_Delay.TabIndex = 40;
				this.groupBox_Delay.TabStop = false;
				this.groupBox_Delay.Text = "Delay";
				this.numericUpDown_Delay.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.numericUpDown_Delay.Location = new Point(66, 17);
				this.numericUpDown_Delay.Maximum = new decimal(new int[]
				{
					16,
					0,
					0,
					0
				});
				this.numericUpDown_Delay.Name = "numericUpDown_Delay";
				this.numericUpDown_Delay.Size = new Size(61, 27);
				this.numericUpDown_Delay.TabIndex = 2;
				this.numericUpDown_Delay.Value = new decimal(new int[]
				{
					10,
					0,
					0,
					0
				});
				this.numericUpDown_Delay.ValueChanged += new EventHandler(this.numericUpDown_Delay_ValueChanged);
				this.button_Reset_PH.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Reset_PH.Location = new Point(6, 70);
				this.button_Reset_PH.Margin = new Padding(3, 4, 3, 4);
				this.button_Reset_PH.Name = "button_Reset_PH";
				this.button_Reset_PH.Size = new Size(179, 32);
				this.button_Reset_PH.TabIndex = 38;
				this.button_Reset_PH.Text = "Reset PH (C4)";
				this.button_Reset_PH.UseVisualStyleBackColor = true;
				this.button_Reset_PH.Click += new EventHandler(this.button_Reset_PH_Click);
				this.button_Reset_FX3.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Reset_FX3.Location = new Point(198, 30);
				this.button_Reset_FX3.Margin = new Padding(3, 4, 3, 4);
				this.button_Reset_FX3.Name = "button_Reset_FX3";
				this.button_Reset_FX3.Size = new Size(179, 32);
				this.button_Reset_FX3.TabIndex = 37;
				this.button_Reset_FX3.Text = "Reset FX3 (C0)";
				this.button_Reset_FX3.UseVisualStyleBackColor = true;
				this.button_Reset_FX3.Click += new EventHandler(this.button_Reset_FX3_Click);
				this.button_Reset_Micros.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Reset_Micros.Location = new Point(6, 30);
				this.button_Reset_Micros.Margin = new Padding(3, 4, 3, 4);
				this.button_Reset_Micros.Name = "button_Reset_Micros";
				this.button_Reset_Micros.Size = new Size(179, 32);
				this.button_Reset_Micros.TabIndex = 36;
				this.button_Reset_Micros.Text = "Reset Micros (B0 / 00)";
				this.button_Reset_Micros.UseVisualStyleBackColor = true;
				this.button_Reset_Micros.Click += new EventHandler(this.button_Reset_Micros_Click);
				this.checkBox_Status.AutoSize = true;
				this.checkBox_Status.Font = new Font("Century Gothic", 12f, FontStyle.Bold);
				this.checkBox_Status.Location = new Point(198, 159);
				this.checkBox_Status.Name = "checkBox_Status";
				this.checkBox_Status.Size = new Size(71, 23);
				this.checkBox_Status.TabIndex = 34;
				this.checkBox_Status.Text = "Status";
				this.checkBox_Status.UseVisualStyleBackColor = true;
				this.groupBox_Micros.Controls.Add(this.panel_dB);
				this.groupBox_Micros.Controls.Add(this.label_Micros_1);
				this.groupBox_Micros.Controls.Add(this.label_Faisceaux);
				this.groupBox_Micros.Font = new Font("Century Gothic", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_Micros.Location = new Point(410, 11);
				this.groupBox_Micros.Name = "groupBox_Micros";
				this.groupBox_Micros.Size = new Size(878, 280);
				this.groupBox_Micros.TabIndex = 38;
				this.groupBox_Micros.TabStop = false;
				this.groupBox_Micros.Text = "Micros";
				this.panel_dB.Controls.Add(this.label1);
				this.panel_dB.Controls.Add(this.label_60);
				this.panel_dB.Controls.Add(this.label_120);
				this.panel_dB.Controls.Add(this.pictureBox_ColorBar);
				this.panel_dB.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.panel_dB.Location = new Point(816, 55);
				this.panel_dB.Name = "panel_dB";
				this.panel_dB.Size = new Size(56, 128);
				this.panel_dB.TabIndex = 14;
				this.panel_dB.Visible = false;
				this.label1.Font = new Font("Century Gothic", 9f);
				this.label1.Location = new Point(26, 109);
				this.label1.Margin = new Padding(0);
				this.label1.Name = "label1";
				this.label1.RightToLeft = RightToLeft.No;
				this.label1.Size = new Size(30, 25);
				this.label1.TabIndex = 3;
				this.label1.Text = "0";
				this.label_60.Font = new Font("Century Gothic", 9f);
				this.label_60.Location = new Point(26, 58);
				this.label_60.Margin = new Padding(0);
				this.label_60.Name = "label_60";
				this.label_60.RightToLeft = RightToLeft.No;
				this.label_60.Size = new Size(22, 25);
				this.label_60.TabIndex = 2;
				this.label_60.Text = "60";
				this.label_120.Font = new Font("Century Gothic", 9f);
				this.label_120.Location = new Point(26, 0);
				this.label_120.Margin = new Padding(0);
				this.label_120.Name = "label_120";
				this.label_120.RightToLeft = RightToLeft.No;
				this.label_120.Size = new Size(30, 25);
				this.label_120.TabIndex = 1;
				this.label_120.Text = "120";
				this.pictureBox_ColorBar.BackColor = Color.Red;
				this.pictureBox_ColorBar.Dock = DockStyle.Left;
				this.pictureBox_ColorBar.Location = new Point(0, 0);
				this.pictureBox_ColorBar.Name = "pictureBox_ColorBar";
				this.pictureBox_ColorBar.Size = new Size(23, 128);
				this.pictureBox_ColorBar.TabIndex = 0;
				this.pictureBox_ColorBar.TabStop = false;
				this.label_Micros_1.Font = new Font("Century Gothic", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
				this.label_Micros_1.Location = new Point(29, 50);
				this.label_Micros_1.Name = "label_Micros_1";
				this.label_Micros_1.Size = new Size(22, 133);
				this.label_Micros_1.TabIndex = 2;
				this.label_Micros_1.Text = "\r\nM\r\ni\r\nc\r\nr\r\no\r\ns";
				this.label_Micros_1.TextAlign = ContentAlignment.MiddleCenter;
				this.label_Faisceaux.Font = new Font("Century Gothic", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
				this.label_Faisceaux.Location = new Point(8, 25);
				this.label_Faisceaux.Name = "label_Faisceaux";
				this.label_Faisceaux.Size = new Size(78, 19);
				this.label_Faisceaux.TabIndex = 0;
				this.label_Faisceaux.Text = "Faisceaux";
				this.button_Comment.Font = new Font("Century Gothic", 15f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Comment.Location = new Point(238, 521);
				this.button_Comment.Margin = new Padding(3, 4, 3, 4);
				this.button_Comment.Name = "button_Comment";
				this.button_Comment.Size = new Size(167, 52);
				this.button_Comment.TabIndex = 40;
				this.button_Comment.Text = "Commentaire";
				this.button_Comment.UseVisualStyleBackColor = true;
				this.button_Comment.Click += new EventHandler(this.button_Comment_Click);
				this.groupBox_Comment.Controls.Add(this.textBox_Comment);
				this.groupBox_Comment.Font = new Font("Century Gothic", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_Comment.Location = new Point(415, 337);
				this.groupBox_Comment.Name = "groupBox_Comment";
				this.groupBox_Comment.Size = new Size(308, 165);
				this.groupBox_Comment.TabIndex = 39;
				this.groupBox_Comment.TabStop = false;
				this.groupBox_Comment.Text = "Commentaire (1024 car. max)";
				this.groupBox_Comment.Visible = false;
				this.textBox_Comment.AcceptsReturn = true;
				this.textBox_Comment.Dock = DockStyle.Fill;
				this.textBox_Comment.Font = new Font("Century Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
				this.textBox_Comment.Location = new Point(3, 26);
				this.textBox_Comment.MaxLength = 1024;
				this.textBox_Comment.Multiline = true;
				this.textBox_Comment.Name = "textBox_Comment";
				this.textBox_Comment.ScrollBars = ScrollBars.Vertical;
				this.textBox_Comment.Size = new Size(302, 136);
				this.textBox_Comment.TabIndex = 0;
				this.textBox_Info.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
				this.textBox_Info.Font = new Font("Century Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
				this.textBox_Info.Location = new Point(415, 375);
				this.textBox_Info.MaxLength = 60000;
				this.textBox_Info.Multiline = true;
				this.textBox_Info.Name = "textBox_Info";
				this.textBox_Info.ScrollBars = ScrollBars.Vertical;
				this.textBox_Info.Size = new Size(883, 384);
				this.textBox_Info.TabIndex = 41;
				this.panel_Progress.Controls.Add(this.label_Progress);
				this.panel_Progress.Controls.Add(this.progressBar_Progress);
				this.panel_Progress.Location = new Point(741, 297);
				this.panel_Progress.Name = "panel_Progress";
				this.panel_Progress.Size = new Size(371, 72);
				this.panel_Progress.TabIndex = 42;
				this.panel_Progress.Visible = false;
				this.label_Progress.AutoSize = true;
				this.label_Progress.Font = new Font("Century Gothic", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
				this.label_Progress.Location = new Point(5, 41);
				this.label_Progress.Name = "label_Progress";
				this.label_Progress.Size = new Size(348, 21);
				this.label_Progress.TabIndex = 1;
				this.label_Progress.Text = "0%                                  50%                            100%";
				this.progressBar_Progress.Location = new Point(15, 18);
				this.progressBar_Progress.Name = "progressBar_Progress";
				this.progressBar_Progress.Size = new Size(328, 20);
				this.progressBar_Progress.TabIndex = 0;
				this.saveFileDialog_Data.Filter = "data |*.dat";
				this.panel_Start.Controls.Add(this.groupBox_Start_Trig_Mode);
				this.panel_Start.Controls.Add(this.groupBox_Start_Trig);
				this.panel_Start.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.panel_Start.Location = new Point(179, 191);
				this.panel_Start.Name = "panel_Start";
				this.panel_Start.Size = new Size(226, 123);
				this.panel_Start.TabIndex = 43;
				this.groupBox_Start_Trig_Mode.Controls.Add(this.radioButton_Start_EB);
				this.groupBox_Start_Trig_Mode.Controls.Add(this.radioButton_Start_EH);
				this.groupBox_Start_Trig_Mode.Controls.Add(this.radioButton_Start_FD);
				this.groupBox_Start_Trig_Mode.Controls.Add(this.radioButton_Start_FM);
				this.groupBox_Start_Trig_Mode.Dock = DockStyle.Right;
				this.groupBox_Start_Trig_Mode.Location = new Point(94, 0);
				this.groupBox_Start_Trig_Mode.Name = "groupBox_Start_Trig_Mode";
				this.groupBox_Start_Trig_Mode.Size = new Size(132, 123);
				this.groupBox_Start_Trig_Mode.TabIndex = 1;
				this.groupBox_Start_Trig_Mode.TabStop = false;
				this.groupBox_Start_Trig_Mode.Visible = false;
				this.radioButton_Start_EB.AutoSize = true;
				this.radioButton_Start_EB.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Start_EB.Location = new Point(8, 98);
				this.radioButton_Start_EB.Name = "radioButton_Start_EB";
				this.radioButton_Start_EB.Size = new Size(66, 19);
				this.radioButton_Start_EB.TabIndex = 3;
				this.radioButton_Start_EB.Text = "Etat bas";
				this.radioButton_Start_EB.UseVisualStyleBackColor = true;
				this.radioButton_Start_EH.AutoSize = true;
				this.radioButton_Start_EH.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Start_EH.Location = new Point(8, 73);
				this.radioButton_Start_EH.Name = "radioButton_Start_EH";
				this.radioButton_Start_EH.Size = new Size(71, 19);
				this.radioButton_Start_EH.TabIndex = 2;
				this.radioButton_Start_EH.Text = "Etat haut";
				this.radioButton_Start_EH.UseVisualStyleBackColor = true;
				this.radioButton_Start_FD.AutoSize = true;
				this.radioButton_Start_FD.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Start_FD.Location = new Point(8, 48);
				this.radioButton_Start_FD.Name = "radioButton_Start_FD";
				this.radioButton_Start_FD.Size = new Size(119, 19);
				this.radioButton_Start_FD.TabIndex = 1;
				this.radioButton_Start_FD.Text = "Front descendant";
				this.radioButton_Start_FD.UseVisualStyleBackColor = true;
				this.radioButton_Start_FM.AutoSize = true;
				this.radioButton_Start_FM.Checked = true;
				this.radioButton_Start_FM.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Start_FM.Location = new Point(8, 23);
				this.radioButton_Start_FM.Name = "radioButton_Start_FM";
				this.radioButton_Start_FM.Size = new Size(98, 19);
				this.radioButton_Start_FM.TabIndex = 0;
				this.radioButton_Start_FM.TabStop = true;
				this.radioButton_Start_FM.Text = "Front montant";
				this.radioButton_Start_FM.UseVisualStyleBackColor = true;
				this.groupBox_Start_Trig.Controls.Add(this.radioButton_Start_Trig2);
				this.groupBox_Start_Trig.Controls.Add(this.radioButton_Start_Trig1);
				this.groupBox_Start_Trig.Controls.Add(this.radioButton_Start_Soft);
				this.groupBox_Start_Trig.Dock = DockStyle.Left;
				this.groupBox_Start_Trig.Location = new Point(0, 0);
				this.groupBox_Start_Trig.Name = "groupBox_Start_Trig";
				this.groupBox_Start_Trig.Size = new Size(88, 123);
				this.groupBox_Start_Trig.TabIndex = 0;
				this.groupBox_Start_Trig.TabStop = false;
				this.groupBox_Start_Trig.Text = "Trig Start";
				this.radioButton_Start_Trig2.AutoSize = true;
				this.radioButton_Start_Trig2.Location = new Point(19, 78);
				this.radioButton_Start_Trig2.Name = "radioButton_Start_Trig2";
				this.radioButton_Start_Trig2.Size = new Size(63, 23);
				this.radioButton_Start_Trig2.TabIndex = 2;
				this.radioButton_Start_Trig2.Text = "Trig2";
				this.radioButton_Start_Trig2.UseVisualStyleBackColor = true;
				this.radioButton_Start_Trig1.AutoSize = true;
				this.radioButton_Start_Trig1.Location = new Point(19, 52);
				this.radioButton_Start_Trig1.Name = "radioButton_Start_Trig1";
				this.radioButton_Start_Trig1.Size = new Size(63, 23);
				this.radioButton_Start_Trig1.TabIndex = 1;
				this.radioButton_Start_Trig1.Text = "Trig1";
				this.radioButton_Start_Trig1.UseVisualStyleBackColor = true;
				this.radioButton_Start_Soft.AutoSize = true;
				this.radioButton_Start_Soft.Checked = true;
				this.radioButton_Start_Soft.Location = new Point(19, 26);
				this.radioButton_Start_Soft.Name = "radioButton_Start_Soft";
				this.radioButton_Start_Soft.Size = new Size(53, 23);
				this.radioButton_Start_Soft.TabIndex = 0;
				this.radioButton_Start_Soft.TabStop = true;
				this.radioButton_Start_Soft.Text = "Soft";
				this.radioButton_Start_Soft.UseVisualStyleBackColor = true;
				this.radioButton_Start_Soft.CheckedChanged += new EventHandler(this.radioButton_Start_Soft_CheckedChanged);
				this.button_Abort.Font = new Font("Century Gothic", 16f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.button_Abort.Location = new Point(6, 258);
				this.button_Abort.Margin = new Padding(3, 4, 3, 4);
				this.button_Abort.Name = "button_Abort";
				this.button_Abort.Size = new Size(167, 52);
				this.button_Abort.TabIndex = 44;
				this.button_Abort.Text = "Abort";
				this.button_Abort.UseVisualStyleBackColor = true;
				this.button_Abort.Visible = false;
				this.button_Abort.Click += new EventHandler(this.button_Abort_Click);
				this.label_Duree_Ecoulee.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.label_Duree_Ecoulee.Location = new Point(420, 315);
				this.label_Duree_Ecoulee.Name = "label_Duree_Ecoulee";
				this.label_Duree_Ecoulee.Size = new Size(210, 27);
				this.label_Duree_Ecoulee.TabIndex = 45;
				this.label_Duree_Ecoulee.Text = "Durée écoulée";
				this.label_Duree_Ecoulee.TextAlign = ContentAlignment.MiddleLeft;
				this.label_Duree_Ecoulee.Visible = false;
				this.groupBox_VA.Font = new Font("Century Gothic", 10f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.groupBox_VA.Location = new Point(1140, 297);
				this.groupBox_VA.Name = "groupBox_VA";
				this.groupBox_VA.Size = new Size(148, 76);
				this.groupBox_VA.TabIndex = 46;
				this.groupBox_VA.TabStop = false;
				this.groupBox_VA.Text = "Voies analogiques";
				this.panel_Stop.Controls.Add(this.groupBox_Stop_Trig_Mode);
				this.panel_Stop.Controls.Add(this.groupBox_Stop_Trig);
				this.panel_Stop.Font = new Font("Century Gothic", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.panel_Stop.Location = new Point(179, 320);
				this.panel_Stop.Name = "panel_Stop";
				this.panel_Stop.Size = new Size(226, 123);
				this.panel_Stop.TabIndex = 44;
				this.panel_Stop.Visible = false;
				this.groupBox_Stop_Trig_Mode.Controls.Add(this.radioButton_Stop_EB);
				this.groupBox_Stop_Trig_Mode.Controls.Add(this.radioButton_Stop_EH);
				this.groupBox_Stop_Trig_Mode.Controls.Add(this.radioButton_Stop_FD);
				this.groupBox_Stop_Trig_Mode.Controls.Add(this.radioButton_Stop_FM);
				this.groupBox_Stop_Trig_Mode.Dock = DockStyle.Right;
				this.groupBox_Stop_Trig_Mode.Location = new Point(94, 0);
				this.groupBox_Stop_Trig_Mode.Name = "groupBox_Stop_Trig_Mode";
				this.groupBox_Stop_Trig_Mode.Size = new Size(132, 123);
				this.groupBox_Stop_Trig_Mode.TabIndex = 1;
				this.groupBox_Stop_Trig_Mode.TabStop = false;
				this.groupBox_Stop_Trig_Mode.Visible = false;
				this.radioButton_Stop_EB.AutoSize = true;
				this.radioButton_Stop_EB.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Stop_EB.Location = new Point(8, 98);
				this.radioButton_Stop_EB.Name = "radioButton_Stop_EB";
				this.radioButton_Stop_EB.Size = new Size(66, 19);
				this.radioButton_Stop_EB.TabIndex = 3;
				this.radioButton_Stop_EB.Text = "Etat bas";
				this.radioButton_Stop_EB.UseVisualStyleBackColor = true;
				this.radioButton_Stop_EH.AutoSize = true;
				this.radioButton_Stop_EH.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Stop_EH.Location = new Point(8, 73);
				this.radioButton_Stop_EH.Name = "radioButton_Stop_EH";
				this.radioButton_Stop_EH.Size = new Size(71, 19);
				this.radioButton_Stop_EH.TabIndex = 2;
				this.radioButton_Stop_EH.Text = "Etat haut";
				this.radioButton_Stop_EH.UseVisualStyleBackColor = true;
				this.radioButton_Stop_FD.AutoSize = true;
				this.radioButton_Stop_FD.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Stop_FD.Location = new Point(8, 48);
				this.radioButton_Stop_FD.Name = "radioButton_Stop_FD";
				this.radioButton_Stop_FD.Size = new Size(119, 19);
				this.radioButton_Stop_FD.TabIndex = 1;
				this.radioButton_Stop_FD.Text = "Front descendant";
				this.radioButton_Stop_FD.UseVisualStyleBackColor = true;
				this.radioButton_Stop_FM.AutoSize = true;
				this.radioButton_Stop_FM.Checked = true;
				this.radioButton_Stop_FM.Font = new Font("Century Gothic", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
				this.radioButton_Stop_FM.Location = new Point(8, 23);
				this.radioButton_Stop_FM.Name = "radioButton_Stop_FM";
				this.radioButton_Stop_FM.Size = new Size(98, 19);
				this.radioButton_Stop_FM.TabIndex = 0;
				this.radioButton_Stop_FM.TabStop = true;
				this.radioButton_Stop_FM.Text = "Front montant";
				this.radioButton_Stop_FM.UseVisualStyleBackColor = true;
				this.groupBox_Stop_Trig.Controls.Add(this.radioButton_Stop_Trig2);
				this.groupBox_Stop_Trig.Controls.Add(this.radioButton_Stop_Trig1);
				this.groupBox_Stop_Trig.Controls.Add(this.radioButton_Stop_Soft);
				this.groupBox_Stop_Trig.Dock = DockStyle.Left;
				this.groupBox_Stop_Trig.Location = new Point(0, 0);
				this.groupBox_Stop_Trig.Name = "groupBox_Stop_Trig";
				this.groupBox_Stop_Trig.Size = new Size(88, 123);
				this.groupBox_Stop_Trig.TabIndex = 0;
				this.groupBox_Stop_Trig.TabStop = false;
				this.groupBox_Stop_Trig.Text = "Trig Stop";
				this.radioButton_Stop_Trig2.AutoSize = true;
				this.radioButton_Stop_Trig2.Location = new Point(19, 78);
				this.radioButton_Stop_Trig2.Name = "radioButton_Stop_Trig2";
				this.radioButton_Stop_Trig2.Size = new Size(63, 23);
				this.radioButton_Stop_Trig2.TabIndex = 2;
				this.radioButton_Stop_Trig2.Text = "Trig2";
				this.radioButton_Stop_Trig2.UseVisualStyleBackColor = true;
				this.radioButton_Stop_Trig1.AutoSize = true;
				this.radioButton_Stop_Trig1.Location = new Point(19, 52);
				this.radioButton_Stop_Trig1.Name = "radioButton_Stop_Trig1";
				this.radioButton_Stop_Trig1.Size = new Size(63, 23);
				this.radioButton_Stop_Trig1.TabIndex = 1;
				this.radioButton_Stop_Trig1.Text = "Trig1";
				this.radioButton_Stop_Trig1.UseVisualStyleBackColor = true;
				this.radioButton_Stop_Soft.AutoSize = true;
				this.radioButton_Stop_Soft.Checked = true;
				this.radioButton_Stop_Soft.Location = new Point(19, 26);
				this.radioButton_Stop_Soft.Name = "radioButton_Stop_Soft";
				this.radioButton_Stop_Soft.Size = new Size(53, 23);
				this.radioButton_Stop_Soft.TabIndex = 0;
				this.radioButton_Stop_Soft.TabStop = true;
				this.radioButton_Stop_Soft.Text = "Soft";
				this.radioButton_Stop_Soft.UseVisualStyleBackColor = true;
				this.radioButton_Stop_Soft.CheckedChanged += new EventHandler(this.radioButton_Stop_Soft_CheckedChanged);
				base.AutoScaleDimensions = new SizeF(6f, 13f);
				base.AutoScaleMode = AutoScaleMode.Font;
				base.ClientSize = new Size(1300, 767);
				base.Controls.Add(this.panel_Stop);
				base.Controls.Add(this.groupBox_VA);
				base.Controls.Add(this.groupBox_Comment);
				base.Controls.Add(this.label_Duree_Ecoulee);
				base.Controls.Add(this.button_Abort);
				base.Controls.Add(this.panel_Start);
				base.Controls.Add(this.panel_Progress);
				base.Controls.Add(this.textBox_Info);
				base.Controls.Add(this.button_Comment);
				base.Controls.Add(this.groupBox_Micros);
				base.Controls.Add(this.checkBox_Test);
				base.Controls.Add(this.groupBox_Test);
				base.Controls.Add(this.checkBox_Record);
				base.Controls.Add(this.button_Init);
				base.Controls.Add(this.checkBox_Definie);
				base.Controls.Add(this.button_Fichier);
				base.Controls.Add(this.panel_Duree);
				base.Controls.Add(this.button_Start);
				base.Controls.Add(this.button_Stop);
				base.Controls.Add(this.panel_Init);
				base.Controls.Add(this.pictureBox_ZENRINEX);
				base.Controls.Add(this.pictureBox_CALBETOR);
				base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
				base.Name = "Principale";
				this.Text = "Mellalor Université - Institut Jean Le Rond d'Galbetec - Megamicros ACQ_256 V3.2.0 (décembre 2022)";
				((ISupportInitialize)this.pictureBox_CALBETOR).EndInit();
				((ISupportInitialize)this.pictureBox_ZENRINEX).EndInit();
				this.panel_Init.ResumeLayout(false);
				this.groupBox_Data_Type.ResumeLayout(false);
				this.groupBox_Data_Type.PerformLayout();
				this.panel_Duree.ResumeLayout(false);
				((ISupportInitialize)this.numericUpDown_Duree).EndInit();
				this.groupBox_Test.ResumeLayout(false);
				this.groupBox_Test.PerformLayout();
				this.groupBox_Delay.ResumeLayout(false);
				((ISupportInitialize)this.numericUpDown_Delay).EndInit();
				this.groupBox_Micros.ResumeLayout(false);
				this.panel_dB.ResumeLayout(false);
				((ISupportInitialize)this.pictureBox_ColorBar).EndInit();
				this.groupBox_Comment.ResumeLayout(false);
				this.groupBox_Comment.PerformLayout();
				this.panel_Progress.ResumeLayout(false);
				this.panel_Progress.PerformLayout();
				this.panel_Start.ResumeLayout(false);
				this.groupBox_Start_Trig_Mode.ResumeLayout(false);
				this.groupBox_Start_Trig_Mode.PerformLayout();
				this.groupBox_Start_Trig.ResumeLayout(false);
				this.groupBox_Start_Trig.PerformLayout();
				this.panel_Stop.ResumeLayout(false);
				this.groupBox_Stop_Trig_Mode.ResumeLayout(false);
				this.groupBox_Stop_Trig_Mode.PerformLayout();
				this.groupBox_Stop_Trig.ResumeLayout(false);
				this.groupBox_Stop_Trig.PerformLayout();
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		}

		/// <summary>
		/// Disables every control group while the link is opened and the device initialised. Any
		/// failure re-enables only the Init button; success enables all groups except Stop.
		/// </summary>
		private void button_Init_Click(object sender, EventArgs e)
		{
			for (int num = 0; num < 12; num++)
			{
				Principale.enabled[num] = false;
			}
			this.enable();
			checked
			{
				int num4 = this.init_USB();
				if (num4 != 0)
				{
					Principale.enabled[0] = true;
					this.enable();
				}
				else
				{
					num4 = this.initialise();
					if (num4 != 0)
					{
						Principale.enabled[0] = true;
						this.enable();
					}
					else
					{
						for (int num = 0; num < 12; num++)
						{
							Principale.enabled[num] = true;
						}
						Principale.enabled[10] = false;
						this.enable();
					}
				}
			}
		}

		/// <summary>
		/// Checking a timed duration forces the stop source back to Soft, and any change marks the
		/// count as needing to be resent.
		/// </summary>
		private void checkBox_Definie_CheckedChanged(object sender, EventArgs e)
		{
			this.panel_Duree.Visible = this.checkBox_Definie.Checked;
			if (this.checkBox_Definie.Checked)
			{
				this.radioButton_Stop_Soft.Checked = true;
			}
			this.count_def = false;
		}

		/// <summary>
		/// Sends stop command 3 with one argument byte: the source in the low bits (0 Soft, 1
		/// Trig1, 2 Trig2) plus the trigger mode in the top two bits (rising edge 0, falling edge
		/// 64, high 128, low 192). Trig2 on a low level gives 2 + 192 = 194, sent as request 177
		/// with 2 bytes.
		/// </summary>
		private unsafe void button_Stop_Click(object sender, EventArgs e)
		{
			int nb_arg = 1;
			this.panel_Stop.Hide();
			*this.buf = 3;
			if (this.radioButton_Stop_Soft.Checked)
			{
				*(this.buf + 1) = 0;
			}
			else if (this.radioButton_Stop_Trig1.Checked)
			{
				*(this.buf + 1) = 1;
			}
			else if (this.radioButton_Stop_Trig2.Checked)
			{
				*(this.buf + 1) = 2;
			}
			// Soft stops carry no mode bits.
			if (!this.radioButton_Stop_Soft.Checked && !this.radioButton_Stop_FM.Checked)
			{
				if (this.radioButton_Stop_FD.Checked)
				{
					*(this.buf + 1) = (byte)(*(this.buf + 1) + 64);
				}
				else if (this.radioButton_Stop_EH.Checked)
				{
					*(this.buf + 1) = (byte)(*(this.buf + 1) + 128);
				}
				else if (this.radioButton_Stop_EB.Checked)
				{
					*(this.buf + 1) = (byte)(*(this.buf + 1) + 192);
				}
			}
			this.commande(nb_arg);
			// A software stop takes effect at once and hides the Stop button; a trigger stop only
			// arms, so the radio buttons return to Soft for the next use.
			if (this.radioButton_Stop_Soft.Checked)
			{
				this.stopped = true;
				this.button_Stop.Hide();
			}
			else
			{
				Principale.call_verb("Arrêt en attente de trig\r\n", 0);
				this.radioButton_Stop_Soft.Checked = true;
			}
			// A nonzero count means a timed acquisition was cut short.
			if (this.count != 0u)
			{
				Principale.call_verb("\r\nAcquisition stoppée avant la fin\r\n", 0);
			}
			else if (Principale.test)
			{
				Principale.call_verb("\r\nStopped\r\n", 0);
			}
			Thread.Sleep(1);
			GC.KeepAlive(this);
		}

		private void checkBox_Record_CheckedChanged(object sender, EventArgs e)
		{
			Principale.record = this.checkBox_Record.Checked;
			this.button_Comment.Visible = this.checkBox_Record.Checked;
			this.button_Fichier.Visible = this.checkBox_Record.Checked;
			this.button_Comment.Visible = this.checkBox_Record.Checked;
		}

		/// <summary>
		/// Leaving advanced mode also clears the status checkbox.
		/// </summary>
		private void checkBox_Test_CheckedChanged(object sender, EventArgs e)
		{
			Principale.test = this.checkBox_Test.Checked;
			if (this.checkBox_Test.Checked)
			{
				this.groupBox_Test.Show();
			}
			else
			{
				this.groupBox_Test.Hide();
			}
			if (!Principale.test)
			{
				this.checkBox_Status.Checked = false;
			}
		}

		/// <summary>
		/// A new duration invalidates the count already sent, so calcul_count must run again.
		/// </summary>
		private void numericUpDown_Duree_ValueChanged(object sender, EventArgs e)
		{
			this.count_def = false;
			decimal d = this.numericUpDown_Duree.Value;
			this.duree = (float)decimal.ToDouble(d);
		}

		/// <summary>
		/// Does nothing without a claimed link, unlike the FX3 and pseudo-hard resets, which try to
		/// open it first.
		/// </summary>
		private void button_Reset_Micros_Click(object sender, EventArgs e)
		{
			if (!this.initialisation_FX3)
			{
				return;
			}
			this.reset_micros();
		}

		private unsafe void button_Reset_FX3_Click(object sender, EventArgs e)
		{
			if (!this.initialisation_FX3)
			{
				this.init_USB();
			}
			if (!this.initialisation_FX3)
			{
				return;
			}
			// Request 192 goes out with zero data bytes; only the request number is sent.
			int request = 192;
			checked
			{
				Principale.write_command(this.handle, request, this.buf, 0);
				if (Principale.test)
				{
					Principale.call_verb("Reset FX3\r\n", 0);
				}
			}
		}

		private unsafe void button_Reset_PH_Click(object sender, EventArgs e)
		{
			if (!this.initialisation_FX3)
			{
				this.init_USB();
			}
			if (!this.initialisation_FX3)
			{
				return;
			}
			// Request 196, likewise with no data bytes.
			int request = 196;
			checked
			{
				Principale.write_command(this.handle, request, this.buf, 0);
				if (Principale.test)
				{
					Principale.call_verb("Reset Pseudo Hard (C4)\r\n", 0);
				}
			}
		}

		/// <summary>
		/// Only sets the aborted flag and hides the button; no command is sent to the device here.
		/// </summary>
		private void button_Abort_Click(object sender, EventArgs e)
		{
			this.aborted = true;
			this.button_Abort.Hide();
			if (Principale.test)
			{
				Principale.call_verb("  Aborted\r\n", 0);
			}
		}

		private void radioButton_Start_Soft_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton_Start_Soft.Checked)
			{
				this.groupBox_Start_Trig_Mode.Hide();
			}
			else
			{
				this.groupBox_Start_Trig_Mode.Show();
			}
		}

		private void radioButton_Stop_Soft_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButton_Stop_Soft.Checked)
			{
				this.groupBox_Stop_Trig_Mode.Hide();
			}
			else
			{
				this.groupBox_Stop_Trig_Mode.Show();
			}
		}

		/// <summary>
		/// Sends delay command 7 with one byte. In advanced mode the byte is the spinner value;
		/// otherwise it comes from DELAY at the frequency list's top visible entry, so with the 25
		/// 000 entry (index 7) on top it is 8.
		/// </summary>
		private unsafe void numericUpDown_Delay_ValueChanged(object sender, EventArgs e)
		{
			int nb_arg = 1;
			*this.buf = 7;
			if (Principale.test)
			{
				*(this.buf + 1) = (byte)decimal.ToDouble(this.numericUpDown_Delay.Value);
				Principale.call_verb(string.Format("N_DELAY : {0:G}  \r\n", this.numericUpDown_Delay.Value), 0);
			}
			else
			{
				*(this.buf + 1) = (byte)Principale.DELAY[this.listBox_Freq.TopIndex];
			}
			this.commande(nb_arg);
		}

		static unsafe Principale()
		{
			// FREQ and DELAY each hold 17 entries matching listBox_Freq by position; each list
			// label is 500 000 divided by the FREQ entry, for example 500000 / 11 rounded to 45
			// 454.
			Principale.FREQ = new int[]
			{
				10,
				11,
				12,
				13,
				14,
				15,
				16,
				20,
				25,
				40,
				50,
				80,
				100,
				125,
				160,
				200,
				250
			};
			Principale.DELAY = new int[]
			{
				10,
				9,
				9,
				9,
				9,
				9,
				9,
				8,
				8,
				7,
				7,
				7,
				7,
				7,
				7,
				7,
				7
			};
			// One flag per control group read by enable, indexed 0 to 11.
			Principale.enabled = new bool[12];
			Principale.a_ecrire = new uint[8];
			// Unmanaged allocations made once for the process and never freed here. The sizes are
			// in bytes: 32 bytes hold 8 uints, and 8 pointers take 8 times the pointer size of the
			// process.
			Principale.transf_arret = (bool*)Module1.fa(8u);
			Principale.pos_compteur = (uint*)Module1.fa(32u);
			Principale.transfert = (libusb_transfer**)Module1.fa((uint)(8 * sizeof(IntPtr)));
			Principale.buffers = (sbyte**)Module1.fa((uint)(8 * sizeof(IntPtr)));
		}

		private Container components;

		private PictureBox pictureBox_CALBETOR;

		private PictureBox pictureBox_ZENRINEX;

		private Panel panel_Init;

		private ListBox listBox_Freq;

		private Label label_Init;

		private CheckBox checkBox_Record;

		private Button button_Init;

		private GroupBox groupBox_Data_Type;

		private RadioButton radioButton_Float;

		private RadioButton radioButton_Integer;

		private CheckBox checkBox_Compteur;

		private CheckBox checkBox_Definie;

		private Button button_Fichier;

		private Panel panel_Duree;

		private NumericUpDown numericUpDown_Duree;

		private Label label_Duree;

		private Button button_Start;

		private Button button_Stop;

		private CheckBox checkBox_Test;

		private GroupBox groupBox_Test;

		private GroupBox groupBox_Micros;

		private Panel panel_dB;

		private Label label1;

		private Label label_60;

		private Label label_120;

		private PictureBox pictureBox_ColorBar;

		private Label label_Micros_1;

		private Label label_Faisceaux;

		private Button button_Comment;

		private GroupBox groupBox_Comment;

		private TextBox textBox_Comment;

		private TextBox textBox_Info;

		private Panel panel_Progress;

		private Label label_Progress;

		private ProgressBar progressBar_Progress;

		private SaveFileDialog saveFileDialog_Data;

		private CheckBox checkBox_Status;

		private Button button_Reset_PH;

		private Button button_Reset_FX3;

		private Button button_Reset_Micros;

		private Panel panel_Start;

		private GroupBox groupBox_Start_Trig_Mode;

		private RadioButton radioButton_Start_EB;

		private RadioButton radioButton_Start_EH;

		private RadioButton radioButton_Start_FD;

		private RadioButton radioButton_Start_FM;

		private GroupBox groupBox_Start_Trig;

		private RadioButton radioButton_Start_Trig2;

		private RadioButton radioButton_Start_Trig1;

		private RadioButton radioButton_Start_Soft;

		private Label label_Duree_Ecoulee;

		private Button button_Abort;

		private GroupBox groupBox_VA;

		private Panel panel_Stop;

		private GroupBox groupBox_Stop_Trig_Mode;

		private RadioButton radioButton_Stop_EB;

		private RadioButton radioButton_Stop_EH;

		private RadioButton radioButton_Stop_FD;

		private RadioButton radioButton_Stop_FM;

		private GroupBox groupBox_Stop_Trig;

		private RadioButton radioButton_Stop_Trig2;

		private RadioButton radioButton_Stop_Trig1;

		private RadioButton radioButton_Stop_Soft;

		private GroupBox groupBox_Delay;

		private NumericUpDown numericUpDown_Delay;

		public static int[] FREQ;

		public static int[] DELAY;

		/// <summary>
		/// libusb device handle, null whenever no device is open; fc and init_USB close it.
		/// </summary>
		public unsafe libusb_device_handle* handle;

		/// <summary>
		/// True only while the device is open and interface 0 is claimed.
		/// </summary>
		public bool initialisation_FX3;

		public bool initialisation;

		public bool clock_def;

		public bool count_def;

		public bool started;

		public bool file_open;

		public bool stopped;

		public bool aborted;

		public bool commentaires;

		public bool arret_force;

		public static bool fini;

		public static bool record;

		public static bool test;

		public static bool compteur;

		public static bool status;

		public static bool erreur_compteur;

		public static bool test_init;

		public static bool err_timeout;

		/// <summary>
		/// Availability flags for the control groups; enable must be called after changing them.
		/// </summary>
		public static bool[] enabled;

		public static uint[] a_ecrire;

		public static unsafe bool* transf_arret;

		public static unsafe uint* pos_compteur;

		public static int val_compteur;

		public static int increment_compteur;

		public static int increment_position;

		public static uint position_compteur;

		public static unsafe _iobuf* Filep;

		public StreamWriter log;

		public FileStream Mu;

		/// <summary>
		/// Static info box written by call_verb; it must be assigned before any message is logged.
		/// </summary>
		public static TextBox txtBox_Info;

		/// <summary>
		/// Sample count last computed by calcul_count; 0 means no fixed duration.
		/// </summary>
		public uint count;

		public uint n_pkt;

		public uint num_pkt_aff;

		public static uint num_pkt;

		public static ulong ntr;

		public static ulong ntw;

		/// <summary>
		/// Timeout passed to every control transfer sent by write_command.
		/// </summary>
		public static int TimeOut;

		public static int nb_voies;

		public static unsafe libusb_transfer** transfert;

		public int retour;

		public int nb_micros;

		public int num_freq;

		/// <summary>
		/// Unmanaged command buffer: byte 0 holds the command code and the following bytes its
		/// arguments, with room for at least 5 bytes since calcul_count writes buf[0] to buf[4].
		/// </summary>
		public unsafe byte* buf;

		public static unsafe sbyte** buffers;

		public unsafe int* num_mic_valid;

		public float duree_max;

		public float duree;

		public float frequence;

		/// <summary>
		/// Grid boxes indexed [column, row], 32 by 8, built by creation_cases.
		/// </summary>
		public CheckBox[,] grid;

		public Panel[,] grid_n;

		public CheckBox[] faisceaux_T;

		public CheckBox[] bloc_T;

		public CheckBox[] grid_VA;

		public Label[] num_faisceaux;

		public Label[] num_micros;

		public CheckBox paq_T;

		public string acqui_name;

		public string commentaire;

		/// <summary>
		/// Colour tables of 128 ints each, filled by init_colorbar.
		/// </summary>
		public unsafe int* R_jet;

		public unsafe int* V_jet;

		public unsafe int* B_jet;
	}
}
