/*
 * A two-tab Windows Forms dialog signs a user in to a remote CaptureServlet and then lists,
 * creates, edits and deletes capture configurations stored on that server. OnShown fills the
 * server URL and company code from ini files. Leaving any login text box validates all four fields
 * and fetches the branch list, which may also supply the session id. Confirming sends a login
 * request, saves connection settings locally, switches to the parameters tab and loads the
 * configurations into the grid. Save and delete send one request through SalvaCattura, then reset
 * the edit fields and call BtnConferma_Click again to reload the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using Newtonsoft.Json;
using System.IO;

namespace CyviTo
{
	public class CaptureDialog : Form
	{
		/// <summary>
		/// Rebuilt on each successful confirm and bound to the grid; a double-click reads it by
		/// grid row index, which assumes the rows stay in list order.
		/// </summary>
		private List<Capture> Captures;
		/// <summary>
		/// Id of the configuration being edited, sent as Cfgid on save and delete; 0 after Nuovo or
		/// Annulla.
		/// </summary>
		int CaptureID;
		/// <summary>
		/// This machine's serial, computed on double-click or Nuovo and compared with the selected
		/// row's serial; null after Annulla.
		/// </summary>
		string HdSerial;
		private bool _logged;
		public CaptureDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Validation colours: white for normal, red for an empty field or an unreachable server
		/// URL.
		/// </summary>
		public Color wbgcolor = Color.White;
		public Color redbgcolor = Color.FromArgb(255, 106, 106);

		string remoteurl;
		string applicationPath;
		string JavaHomePath;
		string result;
		bool is64Bit;
		bool javaExist;
		/// <summary>
		/// Set from the branch list in GetFiliali and appended unescaped to every servlet URL; null
		/// until then, so it concatenates as an empty string.
		/// </summary>
		string sessionid;
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			is64Bit = Environment.Is64BitOperatingSystem;
			// No trailing separator yet, so the ini path below adds the backslash itself.
			ApplicationPath = Path.GetDirectoryName(Application.ExecutablePath);   // startup path
			IniFile InitFile = new IniFile(ApplicationPath + @"\NorviMex.ini");
			remoteurl = InitFile.IniReadValue(@"DEFAULT", @"remoteurl");
			ApplicationPath += @"\";																// startup path

			JavaHomePath = InitFile.IniReadValue(@"DEFAULT", @"JavaHomePath");	 // java jre path
			javaExist = Directory.Exists(ApplicationPath + JavaHomePath);

			IniFile CaptureIniFile = new IniFile(ApplicationPath+@"captured.java.ini");
			// A file saved by an earlier successful login takes precedence over the default
			// captureurl.
			if (File.Exists(ApplicationPath + @"captured.java.ini"))
			{
				TxtUrl.Text = CaptureIniFile.IniReadValue(@"Server", @"URL");
				TxtAzienda.Text = CaptureIniFile.IniReadValue(@"Server", @"codiceAzienda");
			}
			else
			{
				TxtUrl.Text = InitFile.IniReadValue(@"DEFAULT", @"captureurl");
			}
			
			Activate();
		}
		
		/// <summary>
		/// Also reached from BtnUscita, so both exit buttons hide and dispose the form.
		/// </summary>
		void CancelButton_Click(object sender, EventArgs e)
		{
			this.Hide();
			this.Dispose();
		}
		#region Properties
		public string Remoteurl
		{
			get { return remoteurl; }
			set { remoteurl = value; }
		}

		public string ApplicationPath
		{
			get { return applicationPath; }
			set { applicationPath = value; }
		}

		public string Result	
		{
			get { return result; }
			set { result = value; }
		}

		public bool Is64Bit
		{
			get { return is64Bit; }
			set { is64Bit = value; }
		}

		public bool JavaExist
		{
			get { return javaExist; }
			set { javaExist = value; }
		}

		public string SessionID
		{
			get { return sessionid; }
			set { sessionid = value; }
		}
		public bool logged
		{
			get { return _logged; }
			set { _logged = value; }
		}


		#endregion Properties

		private void BtnConferma_Click(object sender, EventArgs e)
		{
			string url = TxtUrl.Text;
			string azicode=TxtAzienda.Text;
			string login=TxtLogin.Text;
			string password=TxtPassword.Text;
			
			
			WebClient wc = new WebClient();
			string Result = wc.DownloadString(new Uri(url + @"CaptureServlet?cmdtype=login&azicode="+Uri.EscapeDataString(azicode)+"&sessionid="+sessionid+"&username="+Uri.EscapeDataString(login)+"&pwd="+Uri.EscapeDataString(password)));

			List<object> returnListJson = JsonConvert.DeserializeObject<List<object>>(Result);
			// Login success is judged only by the response being a JSON array of exactly 13 items;
			// any other count leaves the ini file, logged and the grid unchanged.
			if (returnListJson != null && returnListJson.Count == 13)
			{
				IniFile SaveCaptureIniFile = new IniFile(applicationPath + @"captured.java.ini");

				SaveCaptureIniFile.IniWriteValue("Server", "URL", TxtUrl.Text);
				SaveCaptureIniFile.IniWriteValue("Server", "codiceAzienda", TxtAzienda.Text);
				SaveCaptureIniFile.IniWriteValue("Server", "fil_ID", "1");
				SaveCaptureIniFile.IniWriteValue("Update", "controllaAvvio", "false");
				SaveCaptureIniFile.IniWriteValue("Update", "autoUpdate", "false");
				SaveCaptureIniFile.IniWriteValue("Update", "timeToUpdate", "__:__");

				// Must be set before SelectTab, or TabControl1_SelectedIndexChanged would bounce
				// back to the login tab.
				logged = true;
				tabControl1.SelectTab(TabParametri);
				Result = wc.DownloadString(new Uri(url + @"CaptureServlet?cmdtype=getcaptureconfig&azicode=" + Uri.EscapeDataString(azicode) + "&sessionid=" + sessionid + "&username=" + Uri.EscapeDataString(login) + "&pwd=" + Uri.EscapeDataString(password)));
				if (Result != null)
				{
					Captures = new List<Capture>();
					var captureList = JsonConvert.DeserializeObject<List<CaptureConfig>>(Result);
					// Make objects
					foreach (var comp in captureList)
					{
						// Copies each server CaptureConfig field onto a Capture for display.
						Capture capt = new Capture();
						capt.ID = comp.Cfgid;
						capt.Cattura = comp.Cfgparametro;
						capt.Directory = comp.Cfgvalore;
						capt.HdSerial = comp.Cfghdserial;
						capt.Pattern = comp.Pattern;
						
						Captures.Add(capt);
					}

					DataGridCapturConfig.DataSource = Captures;
					DataGridCapturConfig.ReadOnly = true;
				}
			}
			wc.Dispose();
			// Rebuilt on every call with fixed ids 0 to 3; FindCaptValue maps a stored name back
			// to one of these ids.
			List<CaptureType> cattura_tipo_list= new List<CaptureType>();
			cattura_tipo_list.Add(new CaptureType("AMADEUS", 0));
			cattura_tipo_list.Add(new CaptureType("SABRE", 1));
			cattura_tipo_list.Add(new CaptureType("TRAVELPORT", 2));
			cattura_tipo_list.Add(new CaptureType("TRENITALIA", 3));
			captureBindingSource.DataSource = cattura_tipo_list;
			
			// The designer sets DisplayMember to "ID"; switching it here makes the combo show the
			// names.
			CmbTipoCattura.DisplayMember = "Name";
			CmbTipoCattura.ValueMember = "ID";
		}

		private void Completed(object sender, AsyncCompletedEventArgs e)
		{
			
		}

		private void CmbFiliale_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only enables the button; clearing the selection never disables it again.
			if (CmbFiliale.SelectedIndex != -1)
			{
				BtnConferma.Enabled = true;
			}
		}
		private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Leaving the parameters tab open requires all four fields filled and a successful
			// login; otherwise the user is sent back to the login tab.
			if (tabControl1.SelectedTab == TabParametri)
			{
				if (!ValidateFields() || (!logged))
				{
					MessageBox.Show(Properties.Resources.NotabChange);
					tabControl1.SelectedTab = TabLogin;
				}
			}
		}

		/// <summary>
		/// On a WebException or UriFormatException it marks the URL red, disables confirm and
		/// returns with the branch combo untouched; the finally block disposes the client on both
		/// paths.
		/// </summary>
		private void GetFiliali()
		{
			string url = TxtUrl.Text;
			string azicode = TxtAzienda.Text;
			
			WebClient wc = new WebClient();
			List<Filiale> jsonFiliali;
			try
			{
				jsonFiliali = JsonConvert.DeserializeObject<List<Filiale>>(wc.DownloadString(new Uri(url + @"CaptureServlet?cmdtype=getfiliali&azicode="+Uri.EscapeDataString(azicode))));
			}
			catch (Exception ex) when (ex is WebException || ex is UriFormatException)
			{
				TxtUrl.BackColor = redbgcolor;
				BtnConferma.Enabled = false;
				return;
			}
			finally
			{
				wc.Dispose();
			}
			
			// Cleared first, so repeated focus changes do not duplicate entries.
			CmbFiliale.Items.Clear();
			foreach (Filiale fil in jsonFiliali)
			{
				// Each branch with a non-empty session id overwrites the previous one, so the last
				// one wins: ids "", "a", "b" leave "b".
				if (!IsEmpty(fil.SessionID))
				{
					SessionID = fil.SessionID;
				}
				CmbFiliale.Items.Add(new ComboboxValue(fil.Filid, fil.FilRagioneSociale));
			}
			if (CmbFiliale.Items.Count > 0)
			{
				CmbFiliale.SelectedIndex=0;
			}
			BtnConferma.Enabled = true;
		}

		/// <summary>
		/// Wired to Leave on all four login boxes, so once every field is filled, each exit from
		/// any of them fetches the branch list again.
		/// </summary>
		private void Focus_Lost(object sender, EventArgs e)
		{
			if (ValidateFields())
			{
				GetFiliali();
			}
		}

		/// <summary>
		/// Each box is reset to white before its check, and every check runs, so all empty boxes
		/// turn red together instead of only the first.
		/// </summary>
		private bool ValidateFields()
		{
			bool ret = true;
			TxtUrl.BackColor = wbgcolor;
			if (IsEmpty(TxtUrl.Text))
			{
				TxtUrl.BackColor = redbgcolor;
				ret = false;
			}

			TxtAzienda.BackColor = wbgcolor;
			if (IsEmpty(TxtAzienda.Text))
			{
				TxtAzienda.BackColor = redbgcolor;
				ret = false;
			}

			TxtLogin.BackColor = wbgcolor;
			if (IsEmpty(TxtLogin.Text))
			{
				TxtLogin.BackColor = redbgcolor;
				ret = false;
			}

			TxtPassword.BackColor = wbgcolor;
			if (IsEmpty(TxtPassword.Text))
			{
				TxtPassword.BackColor = redbgcolor;
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Same test as string.IsNullOrEmpty; a value made only of spaces counts as filled.
		/// </summary>
		private static bool IsEmpty(string value)
		{
			if (value == null)
			{
				return true;
			}else if (value.Length == 0){
				return true;
			}else{
				return false;
			}
		}

		private void CmbTipoCattura_SelectedIndexChanged(object sender, EventArgs e)
		{
			
		}

		private void DataGridCapturConfig_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Row index -1 is the column header row and is ignored.
			if (e.RowIndex >= 0)
			{
				Capture cat = Captures[e.RowIndex];
					
				CmbTipoCattura.Enabled=true;
				TxtDepoDir.Enabled = true;
				TxtPattern.Enabled = true;
				BtnAnnullaPar.Enabled = true;
				BtnSalvaPar.Enabled = true;
				BtnSalva.Enabled = true;
				BtnNuovo.Enabled = false;
				// Clears any previous selection before choosing the row's type by id.
				CmbTipoCattura.SelectedIndex = -1;
				CmbTipoCattura.SelectedText = null;
				CmbTipoCattura.SelectedValue = FindCaptValue(cat.Cattura);
				TxtDepoDir.Text = cat.Directory;
				TxtPattern.Text = cat.Pattern;
				CaptureID = cat.ID;
				HdSerial = Utility.GetHdserial(Path.GetDirectoryName(Application.ExecutablePath));
				TxtHdCode.Enabled = true;
				TxtHdCode.Text = cat.HdSerial;
				// A row created on another machine can still be edited; the user is only warned.
				if (cat.HdSerial != HdSerial)
				{
					MessageBox.Show("Attenzione l'HdCode selezionato non appartiene a questa macchina\nle eventuali modifiche potrebbero inficiare la funzionalità sulla macchina a\n cui si riferiscono le imostazioni selezionatededicata ");
				}
			}
		}

		/// <summary>
		/// Unwraps the BindingSource to the list assigned in BtnConferma_Click and returns the id
		/// of the first exact name match, or -1 when no name matches.
		/// </summary>
		private int FindCaptValue(string cattura)
		{
			List<CaptureType> captList = (List<CaptureType>)((BindingSource)CmbTipoCattura.DataSource).DataSource;
			foreach(CaptureType catt in captList){
				if (catt.Name == cattura)
				{
					return catt.ID;
				}
			}
			return -1;
		}
		/// <summary>
		/// Returns the parameters tab to read-only mode; the button states are the inverse of those
		/// set by Nuovo. It is also called with null arguments after a save or delete.
		/// </summary>
		void BtnAnnullaPar_Click(object sender, EventArgs e)
		{
			CmbTipoCattura.Enabled = false;
			CmbTipoCattura.SelectedIndex = -1;
			CmbTipoCattura.SelectedText = null;
			TxtDepoDir.Enabled = false;
			TxtDepoDir.Text = null;
			TxtPattern.Enabled = false;
			TxtPattern.Text = null;
			TxtHdCode.Enabled = false;
			TxtHdCode.Text = null;
			CaptureID = 0;
			HdSerial = null;

			BtnAnnullaPar.Enabled = false;
			BtnSalvaPar.Enabled = false;
			BtnSalva.Enabled = false;
			BtnNuovo.Enabled = true;
		}

		/// <summary>
		/// A type must be chosen. CaptureID decides whether this is a new entry (0) or an edit of
		/// the double-clicked row.
		/// </summary>
		private void BtnSalva_Click(object sender, EventArgs e)
		{
			CaptureConfig captConfig = new CaptureConfig();
			CaptureType cattura = (CaptureType)CmbTipoCattura.SelectedItem;
			if (cattura == null)
			{
				MessageBox.Show("Selezionare il tipo di cattura");
				return;
			}
			captConfig.Cfgparametro = cattura.Name;
			captConfig.Cfgvalore = TxtDepoDir.Text;
			captConfig.Pattern = TxtPattern.Text;
			captConfig.Cfgid = CaptureID;
			captConfig.Cfghdserial = TxtHdCode.Text;
			if (SalvaCattura(captConfig))
			{
				MessageBox.Show(@"La cattura dati "+cattura.Name+" è stata salvata correttamente");
				BtnAnnullaPar_Click(null, null);
				BtnConferma_Click(null, null);
			}
			else
			{
				MessageBox.Show("Il salvataggio della cattura non è andato a buon fine.\nRiprova tra qualche minuto");
			}
		}

		/// <summary>
		/// BaseAddress lets the relative commonUrl resolve against TxtUrl. The whole object is
		/// serialized to JSON and escaped into the act query parameter of a GET request. The result
		/// is true whenever a response arrives, whatever its body, and false only on a
		/// WebException.
		/// </summary>
		private bool SalvaCattura(CaptureConfig capt, string cmdtype = "savecapture")
		{
			using (WebClient wc = new WebClient())
			{
				wc.BaseAddress = TxtUrl.Text;
				string azicode = TxtAzienda.Text;
				string commonUrl = @"CaptureServlet?cmdtype="+cmdtype+"&azicode="+Uri.EscapeDataString(azicode)+"&sessionid="+sessionid;
				wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
				wc.Headers[HttpRequestHeader.ContentType] = "application/json";
				try
				{
					string act = "&act=" + Uri.EscapeDataString(JsonConvert.SerializeObject(capt));
					Console.WriteLine(wc.DownloadString(commonUrl + act));
					return true;
				}
				catch(WebException ex)
				{
					Console.WriteLine(ex.Message);
					return false;
				}
			}
		}

		/// <summary>
		/// CaptureID 0 marks the entry as new, and the HdCode box is pre-filled with this machine's
		/// serial.
		/// </summary>
		private void BtnNuovo_Click(object sender, EventArgs e)
		{
			CmbTipoCattura.Enabled = true;
			CmbTipoCattura.SelectedIndex = -1;
			CmbTipoCattura.SelectedText = null;
			BtnAnnullaPar.Enabled = true;
			BtnSalvaPar.Enabled = true;
			BtnSalva.Enabled = true;
			BtnNuovo.Enabled = false;
			TxtDepoDir.Enabled = true;
			TxtDepoDir.Text = null;
			TxtPattern.Enabled = true;
			TxtPattern.Text = null;
			CaptureID = 0;
			TxtHdCode.Enabled = true;
			HdSerial = Utility.GetHdserial(Path.GetDirectoryName(Application.ExecutablePath));
			TxtHdCode.Text = HdSerial;		
					
		}

		private void BtnSalvaPar_Click(object sender, EventArgs e)
		{
			BtnSalva_Click(sender, e);
		}

		private void BtnUscita_Click(object sender, EventArgs e)
		{
			CancelButton_Click(sender,e);
			
		}

		/// <summary>
		/// Sends only Cfgid, taken from whatever CaptureID holds at the moment of the click.
		/// </summary>
		private void BtnElimina_Click(object sender, EventArgs e)
		{
			CaptureConfig captConfig = new CaptureConfig();
			captConfig.Cfgid = CaptureID;
			if (SalvaCattura(captConfig, "deletecapture"))
			{
				BtnAnnullaPar_Click(null, null);
				BtnConferma_Click(null, null);
			}
			else
			{
				MessageBox.Show("L'eliminazione della cattura non è andata a buon fine.\nRiprova tra qualche minuto");
			}
		}

		private void CaptureDialog_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Restores the serial computed at the last double-click or Nuovo; after Annulla HdSerial
		/// is null, which clears the box.
		/// </summary>
		private void BtnAggiornaCodice_Click(object sender, EventArgs e)
		{
			TxtHdCode.Text=HdSerial;
		}

		#region Designer

		private IContainer components;
		private Button BtnConferma;
		private Button BtnAnnulla;
		private TabControl tabControl1;
		private TabPage TabLogin;
		private TabPage TabParametri;
		private Label LblUrl;
		private Label LblAzienda;
		private TextBox TxtUrl;
		private Label LblPassword;
		private Label LblLogin;
		private TextBox TxtAzienda;
		private TextBox TxtLogin;
		private Label LblFiliale;
		private TextBox TxtPassword;
		private ComboBox CmbFiliale;
		private Label LblTipoCattura;
		private ComboBox CmbTipoCattura;
		private TextBox TxtDepoDir;
		private Label LblDepoDir;
		private TextBox TxtPattern;
		private Label lblPattern;
		private Button BtnNuovo;
		private Button BtnAnnullaPar;
		private Button BtnSalva;
		private Button BtnUscita;
		private Button BtnElimina;
		private Button BtnSalvaPar;
		private DataGridView DataGridCapturConfig;
		private TextBox TxtHdCode;
		private Label LblHdCode;
		private BindingSource captureBindingSource;
		private Button BtnAggiornaCodice;

		/// <summary>
		/// The components container owns captureBindingSource, so disposing it releases the binding
		/// source too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires the event flow: Leave on the four login boxes goes to
		/// Focus_Lost, Enter triggers BtnConferma, and Esc triggers BtnAnnulla. BtnConferma starts
		/// disabled until the branch list loads.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CaptureDialog));
			this.BtnConferma = new Button();
			this.BtnAnnulla = new Button();
			this.tabControl1 = new TabControl();
			this.TabLogin = new TabPage();
			this.LblPassword = new Label();
			this.TxtPassword = new TextBox();
			this.LblLogin = new Label();
			this.LblUrl = new Label();
			this.LblAzienda = new Label();
			this.LblFiliale = new Label();
			this.TxtAzienda = new TextBox();
			this.CmbFiliale = new ComboBox();
			this.TxtLogin = new TextBox();
			this.TxtUrl = new TextBox();
			this.TabParametri = new TabPage();
			this.TxtHdCode = new TextBox();
			this.LblHdCode = new Label();
			this.DataGridCapturConfig = new DataGridView();
			this.BtnUscita = new Button();
			this.BtnElimina = new Button();
			this.BtnSalvaPar = new Button();
			this.BtnSalva = new Button();
			this.BtnNuovo = new Button();
			this.BtnAnnullaPar = new Button();
			this.TxtPattern = new TextBox();
			this.lblPattern = new Label();
			this.TxtDepoDir = new TextBox();
			this.LblDepoDir = new Label();
			this.LblTipoCattura = new Label();
			this.CmbTipoCattura = new ComboBox();
			this.captureBindingSource = new BindingSource(this.components);
			this.BtnAggiornaCodice = new Button();
			this.tabControl1.SuspendLayout();
			this.TabLogin.SuspendLayout();
			this.TabParametri.SuspendLayout();
			((ISupportInitialize)(this.DataGridCapturConfig)).BeginInit();
			((ISupportInitialize)(this.captureBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// BtnConferma
			// 
			this.BtnConferma.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.BtnConferma.Enabled = false;
			this.BtnConferma.Location = new Point(130, 235);
			this.BtnConferma.Margin = new Padding(4);
			this.BtnConferma.Name = "BtnConferma";
			this.BtnConferma.Size = new Size(121, 36);
			this.BtnConferma.TabIndex = 1;
			this.BtnConferma.Text = "Conferma";
			this.BtnConferma.UseVisualStyleBackColor = true;
			this.BtnConferma.Click += new EventHandler(this.BtnConferma_Click);
			// 
			// BtnAnnulla
			// 
			this.BtnAnnulla.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.BtnAnnulla.DialogResult = DialogResult.Cancel;
			this.BtnAnnulla.Location = new Point(398, 235);
			this.BtnAnnulla.Margin = new Padding(4);
			this.BtnAnnulla.Name = "BtnAnnulla";
			this.BtnAnnulla.Size = new Size(121, 36);
			this.BtnAnnulla.TabIndex = 2;
			this.BtnAnnulla.Text = "Annulla";
			this.BtnAnnulla.UseVisualStyleBackColor = true;
			this.BtnAnnulla.Click += new EventHandler(this.CancelButton_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.TabLogin);
			this.tabControl1.Controls.Add(this.TabParametri);
			this.tabControl1.Location = new Point(-1, 1);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(648, 480);
			this.tabControl1.TabIndex = 3;
			this.tabControl1.SelectedIndexChanged += new EventHandler(this.TabControl1_SelectedIndexChanged);
			// 
			// TabLogin
			// 
			this.TabLogin.Controls.Add(this.LblPassword);
			this.TabLogin.Controls.Add(this.TxtPassword);
			this.TabLogin.Controls.Add(this.LblLogin);
			this.TabLogin.Controls.Add(this.LblUrl);
			this.TabLogin.Controls.Add(this.BtnAnnulla);
			this.TabLogin.Controls.Add(this.LblAzienda);
			this.TabLogin.Controls.Add(this.BtnConferma);
			this.TabLogin.Controls.Add(this.LblFiliale);
			this.TabLogin.Controls.Add(this.TxtAzienda);
			this.TabLogin.Controls.Add(this.CmbFiliale);
			this.TabLogin.Controls.Add(this.TxtLogin);
			this.TabLogin.Controls.Add(this.TxtUrl);
			this.TabLogin.Location = new Point(4, 29);
			this.TabLogin.Name = "TabLogin";
			this.TabLogin.Padding = new Padding(3);
			this.TabLogin.Size = new Size(640, 447);
			this.TabLogin.TabIndex = 0;
			this.TabLogin.Text = "Login";
			this.TabLogin.UseVisualStyleBackColor = true;
			// 
			// LblPassword
			// 
			this.LblPassword.Anchor = AnchorStyles.None;
			this.LblPassword.Location = new Point(126, 153);
			this.LblPassword.Name = "LblPassword";
			this.LblPassword.Padding = new Padding(3);
			this.LblPassword.Size = new Size(142, 30);
			this.LblPassword.TabIndex = 7;
			this.LblPassword.Text = "Password";
			// 
			// TxtPassword
			// 
			this.TxtPassword.Anchor = AnchorStyles.None;
			this.TxtPassword.Location = new Point(274, 157);
			this.TxtPassword.Name = "TxtPassword";
			this.TxtPassword.PasswordChar = '*';
			this.TxtPassword.Size = new Size(245, 26);
			this.TxtPassword.TabIndex = 9;
			this.TxtPassword.Leave += new EventHandler(this.Focus_Lost);
			// 
			// LblLogin
			// 
			this.LblLogin.Anchor = AnchorStyles.None;
			this.LblLogin.Location = new Point(126, 121);
			this.LblLogin.Name = "LblLogin";
			this.LblLogin.Padding = new Padding(3);
			this.LblLogin.Size = new Size(142, 30);
			this.LblLogin.TabIndex = 6;
			this.LblLogin.Text = "Login";
			// 
			// LblUrl
			// 
			this.LblUrl.Anchor = AnchorStyles.None;
			this.LblUrl.Location = new Point(126, 57);
			this.LblUrl.Name = "LblUrl";
			this.LblUrl.Padding = new Padding(3);
			this.LblUrl.Size = new Size(142, 30);
			this.LblUrl.TabIndex = 0;
			this.LblUrl.Text = "Indirizzo Server";
			// 
			// LblAzienda
			// 
			this.LblAzienda.Anchor = AnchorStyles.None;
			this.LblAzienda.Location = new Point(126, 89);
			this.LblAzienda.Name = "LblAzienda";
			this.LblAzienda.Padding = new Padding(3);
			this.LblAzienda.Size = new Size(142, 30);
			this.LblAzienda.TabIndex = 1;
			this.LblAzienda.Text = "Codice Azienda";
			// 
			// LblFiliale
			// 
			this.LblFiliale.Anchor = AnchorStyles.None;
			this.LblFiliale.Location = new Point(126, 187);
			this.LblFiliale.Name = "LblFiliale";
			this.LblFiliale.Padding = new Padding(3);
			this.LblFiliale.Size = new Size(142, 30);
			this.LblFiliale.TabIndex = 8;
			this.LblFiliale.Text = "Filiale";
			// 
			// TxtAzienda
			// 
			this.TxtAzienda.Anchor = AnchorStyles.None;
			this.TxtAzienda.Location = new Point(274, 93);
			this.TxtAzienda.Name = "TxtAzienda";
			this.TxtAzienda.Size = new Size(245, 26);
			this.TxtAzienda.TabIndex = 4;
			this.TxtAzienda.Leave += new EventHandler(this.Focus_Lost);
			// 
			// CmbFiliale
			// 
			this.CmbFiliale.FormattingEnabled = true;
			this.CmbFiliale.Location = new Point(274, 189);
			this.CmbFiliale.Name = "CmbFiliale";
			this.CmbFiliale.Size = new Size(245, 28);
			this.CmbFiliale.TabIndex = 10;
			this.CmbFiliale.SelectedIndexChanged += new EventHandler(this.CmbFiliale_SelectedIndexChanged);
			// 
			// TxtLogin
			// 
			this.TxtLogin.Anchor = AnchorStyles.None;
			this.TxtLogin.Location = new Point(274, 125);
			this.TxtLogin.Name = "TxtLogin";
			this.TxtLogin.Size = new Size(245, 26);
			this.TxtLogin.TabIndex = 5;
			this.TxtLogin.Leave += new EventHandler(this.Focus_Lost);
			// 
			// TxtUrl
			// 
			this.TxtUrl.Anchor = AnchorStyles.None;
			this.TxtUrl.Location = new Point(274, 61);
			this.TxtUrl.Name = "TxtUrl";
			this.TxtUrl.Size = new Size(245, 26);
			this.TxtUrl.TabIndex = 2;
			this.TxtUrl.Leave += new EventHandler(this.Focus_Lost);
			// 
			// TabParametri
			// 
			this.TabParametri.Controls.Add(this.BtnAggiornaCodice);
			this.TabParametri.Controls.Add(this.TxtHdCode);
			this.TabParametri.Controls.Add(this.LblHdCode);
			this.TabParametri.Controls.Add(this.DataGridCapturConfig);
			this.TabParametri.Controls.Add(this.BtnUscita);
			this.TabParametri.Controls.Add(this.BtnElimina);
			this.TabParametri.Controls.Add(this.BtnSalvaPar);
			this.TabParametri.Controls.Add(this.BtnSalva);
			this.TabParametri.Controls.Add(this.BtnNuovo);
			this.TabParametri.Controls.Add(this.BtnAnnullaPar);
			this.TabParametri.Controls.Add(this.TxtPattern);
			this.TabParametri.Controls.Add(this.lblPattern);
			this.TabParametri.Controls.Add(this.TxtDepoDir);
			this.TabParametri.Controls.Add(this.LblDepoDir);
			this.TabParametri.Controls.Add(this.LblTipoCattura);
			this.TabParametri.Controls.Add(this.CmbTipoCattura);
			this.TabParametri.Location = new Point(4, 29);
			this.TabParametri.Name = "TabParametri";
			this.TabParametri.Padding = new Padding(3);
			this.TabParametri.Size = new Size(640, 447);
			this.TabParametri.TabIndex = 1;
			this.TabParametri.Text = "Parametri";
			this.TabParametri.UseVisualStyleBackColor = true;
			// 
			// TxtHdCode
			// 
			this.TxtHdCode.Enabled = false;
			this.TxtHdCode.Location = new Point(251, 147);
			this.TxtHdCode.Name = "TxtHdCode";
			this.TxtHdCode.Size = new Size(121, 26);
			this.TxtHdCode.TabIndex = 16;
			// 
			// LblHdCode
			// 
			this.LblHdCode.AutoSize = true;
			this.LblHdCode.Location = new Point(65, 150);
			this.LblHdCode.Name = "LblHdCode";
			this.LblHdCode.Size = new Size(68, 20);
			this.LblHdCode.TabIndex = 15;
			this.LblHdCode.Text = "HdCode";
			// 
			// DataGridCapturConfig
			// 
			this.DataGridCapturConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGridCapturConfig.Cursor = Cursors.Default;
			this.DataGridCapturConfig.GridColor = SystemColors.ControlLight;
			this.DataGridCapturConfig.Location = new Point(69, 236);
			this.DataGridCapturConfig.Name = "DataGridCapturConfig";
			this.DataGridCapturConfig.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			this.DataGridCapturConfig.Size = new Size(499, 104);
			this.DataGridCapturConfig.TabIndex = 14;
			this.DataGridCapturConfig.CellDoubleClick += new DataGridViewCellEventHandler(this.DataGridCapturConfig_CellDoubleClick);
			// 
			// BtnUscita
			// 
			this.BtnUscita.Location = new Point(276, 359);
			this.BtnUscita.Name = "BtnUscita";
			this.BtnUscita.Size = new Size(75, 36);
			this.BtnUscita.TabIndex = 13;
			this.BtnUscita.Text = "Uscita";
			this.BtnUscita.UseVisualStyleBackColor = true;
			this.BtnUscita.Click += new EventHandler(this.BtnUscita_Click);
			// 
			// BtnElimina
			// 
			this.BtnElimina.Location = new Point(486, 359);
			this.BtnElimina.Name = "BtnElimina";
			this.BtnElimina.Size = new Size(75, 36);
			this.BtnElimina.TabIndex = 12;
			this.BtnElimina.Text = "Elimina";
			this.BtnElimina.UseVisualStyleBackColor = true;
			this.BtnElimina.Click += new EventHandler(this.BtnElimina_Click);
			// 
			// BtnSalvaPar
			// 
			this.BtnSalvaPar.Location = new Point(69, 359);
			this.BtnSalvaPar.Name = "BtnSalvaPar";
			this.BtnSalvaPar.Size = new Size(129, 36);
			this.BtnSalvaPar.TabIndex = 11;
			this.BtnSalvaPar.Text = "Salva Parametri";
			this.BtnSalvaPar.UseVisualStyleBackColor = true;
			this.BtnSalvaPar.Click += new EventHandler(this.BtnSalvaPar_Click);
			// 
			// BtnSalva
			// 
			this.BtnSalva.Enabled = false;
			this.BtnSalva.Location = new Point(276, 194);
			this.BtnSalva.Name = "BtnSalva";
			this.BtnSalva.Size = new Size(75, 36);
			this.BtnSalva.TabIndex = 9;
			this.BtnSalva.Text = "Salva";
			this.BtnSalva.UseVisualStyleBackColor = true;
			this.BtnSalva.Click += new EventHandler(this.BtnSalva_Click);
			// 
			// BtnNuovo
			// 
			this.BtnNuovo.Location = new Point(486, 194);
			this.BtnNuovo.Name = "BtnNuovo";
			this.BtnNuovo.Size = new Size(75, 36);
			this.BtnNuovo.TabIndex = 8;
			this.BtnNuovo.Text = "Nuovo";
			this.BtnNuovo.UseVisualStyleBackColor = true;
			this.BtnNuovo.Click += new EventHandler(this.BtnNuovo_Click);
			// 
			// BtnAnnullaPar
			// 
			this.BtnAnnullaPar.Enabled = false;
			this.BtnAnnullaPar.Location = new Point(69, 194);
			this.BtnAnnullaPar.Name = "BtnAnnullaPar";
			this.BtnAnnullaPar.Size = new Size(75, 36);
			this.BtnAnnullaPar.TabIndex = 7;
			this.BtnAnnullaPar.Text = "Annulla";
			this.BtnAnnullaPar.UseVisualStyleBackColor = true;
			this.BtnAnnullaPar.Click += new EventHandler(this.BtnAnnullaPar_Click);
			// 
			// TxtPattern
			// 
			this.TxtPattern.Enabled = false;
			this.TxtPattern.Location = new Point(251, 115);
			this.TxtPattern.Name = "TxtPattern";
			this.TxtPattern.Size = new Size(100, 26);
			this.TxtPattern.TabIndex = 6;
			// 
			// lblPattern
			// 
			this.lblPattern.AutoSize = true;
			this.lblPattern.Location = new Point(65, 118);
			this.lblPattern.Name = "lblPattern";
			this.lblPattern.Size = new Size(61, 20);
			this.lblPattern.TabIndex = 5;
			this.lblPattern.Text = "Pattern";
			// 
			// TxtDepoDir
			// 
			this.TxtDepoDir.Enabled = false;
			this.TxtDepoDir.Location = new Point(251, 80);
			this.TxtDepoDir.Name = "TxtDepoDir";
			this.TxtDepoDir.Size = new Size(310, 26);
			this.TxtDepoDir.TabIndex = 3;
			// 
			// LblDepoDir
			// 
			this.LblDepoDir.AutoSize = true;
			this.LblDepoDir.Location = new Point(65, 83);
			this.LblDepoDir.Name = "LblDepoDir";
			this.LblDepoDir.Size = new Size(153, 20);
			this.LblDepoDir.TabIndex = 2;
			this.LblDepoDir.Text = "Directory di deposito";
			// 
			// LblTipoCattura
			// 
			this.LblTipoCattura.AutoSize = true;
			this.LblTipoCattura.Location = new Point(65, 47);
			this.LblTipoCattura.Name = "LblTipoCattura";
			this.LblTipoCattura.Size = new Size(96, 20);
			this.LblTipoCattura.TabIndex = 1;
			this.LblTipoCattura.Text = "Tipo Cattura";
			// 
			// CmbTipoCattura
			// 
			this.CmbTipoCattura.DataSource = this.captureBindingSource;
			this.CmbTipoCattura.DisplayMember = "ID";
			this.CmbTipoCattura.Enabled = false;
			this.CmbTipoCattura.FormattingEnabled = true;
			this.CmbTipoCattura.Location = new Point(251, 44);
			this.CmbTipoCattura.Name = "CmbTipoCattura";
			this.CmbTipoCattura.Size = new Size(121, 28);
			this.CmbTipoCattura.TabIndex = 0;
			this.CmbTipoCattura.ValueMember = "ID";
			this.CmbTipoCattura.SelectedIndexChanged += new EventHandler(this.CmbTipoCattura_SelectedIndexChanged);
			// 
			// BtnAggiornaCodice
			// 
			this.BtnAggiornaCodice.Location = new Point(403, 142);
			this.BtnAggiornaCodice.Name = "BtnAggiornaCodice";
			this.BtnAggiornaCodice.Size = new Size(137, 36);
			this.BtnAggiornaCodice.TabIndex = 17;
			this.BtnAggiornaCodice.Text = "Aggiorna Codice";
			this.BtnAggiornaCodice.UseVisualStyleBackColor = true;
			this.BtnAggiornaCodice.Click += new EventHandler(this.BtnAggiornaCodice_Click);
			// 
			// CaptureDialog
			// 
			this.AcceptButton = this.BtnConferma;
			this.AutoScaleDimensions = new SizeF(9F, 20F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.BtnAnnulla;
			this.ClientSize = new Size(648, 454);
			this.Controls.Add(this.tabControl1);
			this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CaptureDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "NorviMex Cattura Dati";
			this.Load += new EventHandler(this.CaptureDialog_Load);
			this.tabControl1.ResumeLayout(false);
			this.TabLogin.ResumeLayout(false);
			this.TabLogin.PerformLayout();
			this.TabParametri.ResumeLayout(false);
			this.TabParametri.PerformLayout();
			((ISupportInitialize)(this.DataGridCapturConfig)).EndInit();
			((ISupportInitialize)(this.captureBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Designer
	}
}
