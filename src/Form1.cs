/*
 * Runs a Windows Forms shopping list. On load it reads settings from the local machine registry,
 * loads images, and reads a language file whose captions fill the header labels and menu texts.
 * Each item entered becomes a row of three controls in a scrolling panel: a text label, a checkbox
 * image and a separator. The three share a counter suffix in their names, and the item is recorded
 * in the static cartItems list as "text|status". Saving writes only the item texts, one per line,
 * to a chosen text file; opening clears the cart and re-adds each line as a row. Static fields
 * hold the settings, images, fonts and row counters that all methods share, so clearCart must
 * reset them whenever the rows are removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Shopping_Cart
{
    /// <summary>
    /// Form1 Class
    /// Main shopping cart program class
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        //Component designer variables
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.PictureBox addItemToCart;
        private System.Windows.Forms.MenuItem fileMenu;
        private System.Windows.Forms.MenuItem openItem;
        private System.Windows.Forms.MenuItem saveItem;
        private System.Windows.Forms.MenuItem clearItem;
        private System.Windows.Forms.MenuItem exitMenu;
        public System.Windows.Forms.OpenFileDialog openFileDialog1;
        public System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TextBox itemEntry;
        public System.Windows.Forms.Panel panel1;

        //Miscellaneous variables
        public static System.Drawing.Font strikeOut = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Strikeout);
        public static System.Drawing.Font regular = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Regular);
        public static System.Drawing.Font labelFont = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        /// <summary>
        /// Holds one string per row, "text|status", in row order. addNewItemToCart only ever adds a
        /// status of "34" and treats "40" as a checked row. Its count decides whether an exit
        /// offers to save.
        /// </summary>
        public static ArrayList cartItems = new ArrayList();
        /// <summary>
        /// Suffix for the next row's control names. It grows by one per row and resets to 0 with
        /// the list, so in this file it matches cartItems.Count, and row i's controls end in _i.
        /// </summary>
        public static int counter;
        /// <summary>
        /// Y position inside the panel for the next row. It starts at 10 and moves by 50 per row,
        /// so the fourth row sits at 160 with its separator at 200.
        /// </summary>
        public static int drawingPoint;
        private shoppingCartItem newShoppingCartItem;
        private shoppingCartItemCheckBox newShoppingCartItemCheckBox;

        //Setup - Images
        public static System.Drawing.Bitmap itemBackground;
        public static System.Drawing.Bitmap background;
        public static System.Drawing.Bitmap itemUnChecked;
        public static System.Drawing.Bitmap itemChecked;
        public static System.Drawing.Bitmap itemSeperator;
        public static System.Drawing.Bitmap labelBackground;

        //Setup - strings
        public static string applicationLocation;
        public static string imageLocation;
        public static string multiColorFonts;
        public static string promptToSaveOnExitWithNonEmptyCart;
        public static string strikethroughText;
        public static string languagePath;
        public static string enterNewShoppingItemL;
        public static string addL;
        public static string itemListL;
        public static string statusL;
        public static string fileMenuL;
        public static string openMenuItemL;
        public static string saveMenuItemL;
        public static string clearMenuItemL;
        public static string exitMenuL;

        //Setup - integers
        public static int checkedItemColorR;
        public static int checkedItemColorG;
        public static int checkedItemColorB;
        public static int uncheckedItemColorR;
        public static int uncheckedItemColorG;
        public static int uncheckedItemColorB;
        
        //Designer:
        protected override void Dispose(bool disposing){
            if(disposing && components != null){
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        //Custom:
        public Form1(){
            // Only builds the designer controls; settings, images and captions are loaded later in
            // Form1_Load.
            InitializeComponent();
        }
        
        /// <summary>
        /// Fills the static settings from the registry through ReadRegistry, so a missing key or
        /// value throws and the caller's catch reports it. The install folder, read from a separate
        /// subkey, must come first because the image and language paths are built from it. A
        /// Language value of English gives InstallDir\Languages\English.txt. Convert.ToInt32 throws
        /// on a colour value that is not a whole number.
        /// </summary>
        public void getStartupSettings(){
            applicationLocation = ReadRegistry("Software\\Apps\\galteLor's Shopping Cart v 2.1","InstallDir");
            // The trailing separator lets Form1_Load append bare file names such as unchecked.png.
            imageLocation = Path.Combine(applicationLocation,"Images")+Path.DirectorySeparatorChar;
            multiColorFonts = ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1","MultiColorFonts");
            promptToSaveOnExitWithNonEmptyCart = ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1","PromptToSaveOnExitWithNonEmptyCart");
            strikethroughText = ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1","StrikethroughText");
            checkedItemColorR = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\CheckedItemColor","R"));
            checkedItemColorG = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\CheckedItemColor","G"));
            checkedItemColorB = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\CheckedItemColor","B"));
            uncheckedItemColorR = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\UncheckedItemColor","R"));
            uncheckedItemColorG = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\UncheckedItemColor","G"));
            uncheckedItemColorB = Convert.ToInt32(ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1\\UncheckedItemColor","B"));
            languagePath = Path.Combine(applicationLocation,"Languages",ReadRegistry("Software\\galteLor's\\Shopping Cart v 2.1","Language")+".txt");
        }
        
        /// <summary>
        /// Reads the language file as fixed lines: the first is skipped and the next nine fill the
        /// captions in the order below, so the file's lines must keep that order. Each line is cut
        /// two characters after its first '=', which assumes one space follows it. "Add = Add item"
        /// has '=' at 4, so the caption starts at 6 and reads "Add item". A line without '=' loses
        /// only its first character. A short file makes ReadLine return null, and the next IndexOf
        /// throws.
        /// </summary>
        public void getLanguage(){
            using(StreamReader readLanguage = File.OpenText(languagePath)){
                string lineRead = readLanguage.ReadLine();
                //read first line, skipping version information
                lineRead = readLanguage.ReadLine();
                enterNewShoppingItemL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                addL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                itemListL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                statusL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                fileMenuL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                openMenuItemL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                saveMenuItemL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                clearMenuItemL = lineRead.Substring(lineRead.IndexOf("=")+2);
                lineRead = readLanguage.ReadLine();
                exitMenuL = lineRead.Substring(lineRead.IndexOf("=")+2);
            }
        }
        
        /// <summary>
        /// Opens the key under HKEY_LOCAL_MACHINE and returns the named value as text. OpenSubKey
        /// returns null for a missing key and GetValue returns null for a missing value, so either
        /// case throws a NullReferenceException for the caller to catch.
        /// </summary>
        public static string ReadRegistry(string registryPath, string registryKey){
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(registryPath);
            return rk.GetValue(registryKey).ToString();
        }
        
        /// <summary>
        /// Empties the panel and resets the shared row state to match a fresh start in Form1_Load.
        /// </summary>
        private void clearCart(){
            // Walks backwards because disposing a control removes it from panel1.Controls.
            // Counting up would shift later controls down and skip every other one.
            for(int controlIndex = panel1.Controls.Count-1; controlIndex >= 0; controlIndex--){
                panel1.Controls[controlIndex].Dispose();
            }
            cartItems.Clear();
            // counter and drawingPoint must reset with the list. Otherwise new rows would get
            // suffixes that no longer match cartItems positions, and would be placed below empty
            // space.
            counter = 0;
            drawingPoint = 10;
        }
        
        /// <summary>
        /// Asks for a file name and writes the item texts. If the dialog is cancelled, nothing is
        /// written and the program keeps running, even with alsoExit set. With alsoExit set, the
        /// message loop ends only after a successful write.
        /// </summary>
        private void saveCart(bool alsoExit){
            // Suggests today's short date as the file name, with slashes turned into hyphens
            // because a file name cannot contain them. The date format follows the current
            // culture.
            string currentDate = System.DateTime.Now.ToShortDateString().Replace("/", "-");
            saveFileDialog1.FileName = currentDate;
            saveFileDialog1.Filter = "Text Documents (*.txt)|*.txt";
            DialogResult result = this.saveFileDialog1.ShowDialog();
            if(result == DialogResult.OK){
                currentDate = saveFileDialog1.FileName;
                string itemsListText = "";
                foreach (System.Windows.Forms.Control cartControl in panel1.Controls){
                    // Only the item labels are written, not the checkboxes or separators. One line
                    // per item is written, and no checked state is saved, so a reopened list
                    // starts all unchecked. Each new row is brought to the front, so
                    // panel1.Controls runs from the last row to the first, and each line goes
                    // before the lines already written.
                    if(cartControl.Name.StartsWith("ShoppingCartItem_")){
                        shoppingCartItem tempCartItem = (shoppingCartItem)cartControl;
                        itemsListText = tempCartItem.Text+"\r\n"+itemsListText;
                    }
                }
                // FileMode.Create replaces an existing file of that name. A failure here goes to
                // the caller's catch.
                System.IO.FileStream fs = new System.IO.FileStream(currentDate,System.IO.FileMode.Create,System.IO.FileAccess.Write);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                sw.Write(itemsListText);
                sw.Close();
                fs.Close();
                if(alsoExit == true){ Application.ExitThread(); }
            }
        }

        /// <summary>
        /// Builds one row at drawingPoint from three controls sharing the counter suffix, records
        /// "text|34" in cartItems, then advances counter and drawingPoint and clears the entry box.
        /// Typed items (savedCart false) are always appended to the list. For loaded items, the
        /// list is searched for its first "40" entry. If one is found past index 0, the new entry
        /// is inserted ahead of it and every row is relabelled from the list, so unchecked items
        /// stay above checked ones.
        /// </summary>
        private void addNewItemToCart(string cartText, bool savedCart){
            Graphics g = CreateGraphics();
            float textLengthPixels = 0;
            newShoppingCartItem = new shoppingCartItem();
            newShoppingCartItem.Font = regular;
            textLengthPixels = g.MeasureString(cartText,regular).Width;
            // Truncating the measured width and adding one keeps the label at least as wide as the
            // text: 73.6 pixels gives 74.
            int pixels = (int)(textLengthPixels)+1;
            newShoppingCartItem.Width = pixels;
            newShoppingCartItem.Height = 30;
            newShoppingCartItem.Text = cartText;
            // Only "1" and "0" are handled; any other value keeps the label's default ForeColor.
            switch(multiColorFonts){
                case "1":
                    newShoppingCartItem.ForeColor =  Color.FromArgb(uncheckedItemColorR,uncheckedItemColorG,uncheckedItemColorB);
                    break;
                case "0":
                    newShoppingCartItem.ForeColor =  Color.Black;
                    break;
            }
            newShoppingCartItem.BackColor = System.Drawing.Color.White;
            // The suffix ties this label to its checkbox, its separator and cartItems[counter]
            // during the relabelling pass. saveCart finds labels by this prefix.
            newShoppingCartItem.Name = "ShoppingCartItem_"+counter;
            // Locations inside panel1 are on screen, so a scrolled list offsets them by its scroll
            // position.
            newShoppingCartItem.Location =  new System.Drawing.Point(15,drawingPoint+panel1.AutoScrollPosition.Y);
            panel1.Controls.Add(newShoppingCartItem);
            newShoppingCartItem.BringToFront();
            newShoppingCartItemCheckBox = new shoppingCartItemCheckBox();
            newShoppingCartItemCheckBox.BackColor = Color.Transparent;
            newShoppingCartItemCheckBox.Image = itemUnChecked;
            newShoppingCartItemCheckBox.Size = new Size(34,33);
            // X 420 keeps the checkbox in the right-hand column, under the status caption at 409,
            // on the same Y as the label.
            newShoppingCartItemCheckBox.Location = new Point(420,drawingPoint+panel1.AutoScrollPosition.Y);
            newShoppingCartItemCheckBox.Name = "ShoppingCartCheckBox_"+counter;
            panel1.Controls.Add(newShoppingCartItemCheckBox);
            newShoppingCartItemCheckBox.BringToFront();
            PictureBox newShoppingCartItemSeperator = new PictureBox();
            newShoppingCartItemSeperator.BackColor = Color.Transparent;
            newShoppingCartItemSeperator.Image = itemSeperator;
            newShoppingCartItemSeperator.Size = new Size(480,2);
            // The separator sits 40 pixels below the row, inside the 50-pixel step to the next
            // row.
            newShoppingCartItemSeperator.Location = new Point(0,drawingPoint+panel1.AutoScrollPosition.Y+40);
            newShoppingCartItemSeperator.Name = "ShoppingCartSeperatorLine_"+counter;
            panel1.Controls.Add(newShoppingCartItemSeperator);
            newShoppingCartItemSeperator.BringToFront();
            // A typed item always joins the end of the list, unchecked.
            if(savedCart == false){ cartItems.Add(newShoppingCartItem.Text+"|34"); }
            else{
                if(cartItems.Count > 0){
                    int controlRank = 0;
                    bool moveToTop = true;
                    int currentPos = 0;
                    // Stops at the first entry with status "40"; any "34" entry before it clears
                    // moveToTop. With ["milk|34","eggs|40","bread|40"], the loop stops at 1 with
                    // moveToTop false.
                    while(currentPos < cartItems.Count){
                        if(cartItems[currentPos].ToString().Substring(cartItems[currentPos].ToString().IndexOf("|")+1) == "40"){ controlRank = currentPos; break; }
                        else{ if(cartItems[currentPos].ToString().Substring(cartItems[currentPos].ToString().IndexOf("|")+1) == "34"){ moveToTop = false; } }
                        currentPos++;
                    }
                    // A first "40" at index 0, or no "40" at all, leaves controlRank at 0, and the
                    // entry is appended instead. In the example, the insert at controlRank below
                    // puts "tea|34" at 1, giving milk, tea, eggs, bread.
                    if(controlRank > 0){
                        // moveToTop stays true only when no entry before the first "40" had status
                        // "34"; then the new item goes first.
                        if(moveToTop == true){ cartItems.Insert(0,newShoppingCartItem.Text+"|34"); }
                        else{
                            if(controlRank == 0){ cartItems.Add(newShoppingCartItem.Text+"|34"); }
                            else{
                                if(cartItems[controlRank-1].ToString().Substring(cartItems[controlRank-1].ToString().IndexOf("|")+1) == "40"){ cartItems.Insert(controlRank-1,newShoppingCartItem.Text+"|34"); }
                                else{ cartItems.Insert(controlRank,newShoppingCartItem.Text+"|34"); }
                            }
                        }
                        shoppingCartItem sCI = null;
                        shoppingCartItemCheckBox sCCB = null;
                        currentPos=0;
                        // Rewrites every row from the list in order: row i's label and checkbox,
                        // found by their _i names, take the text and state of cartItems[i]. In the
                        // example, the new bottom row (suffix 3) now shows bread as checked and
                        // row 1 shows tea, so each width is measured again. This pass needs the
                        // new row's controls already added under the current counter, which is why
                        // counter only advances afterwards.
                        while(currentPos < cartItems.Count){
                            string itemText = cartItems[currentPos].ToString().Substring(0,cartItems[currentPos].ToString().IndexOf("|"));
                            string itemStatus = cartItems[currentPos].ToString().Substring(cartItems[currentPos].ToString().IndexOf("|")+1);
                            foreach (System.Windows.Forms.Control cartControl in panel1.Controls){
                                if(cartControl.Name == "ShoppingCartCheckBox_"+currentPos){ sCCB = (shoppingCartItemCheckBox)cartControl; }
                                else{ if(cartControl.Name == "ShoppingCartItem_"+currentPos){ sCI = (shoppingCartItem)cartControl; } }
                            }
                            sCI.Text = itemText;
                            g = CreateGraphics();
                            textLengthPixels = 0;
                            // Status "34" gives the regular font and the unchecked image at 34 by
                            // 33. Status "40" gives the checked image at 40 by 34, plus the
                            // strike-out font when strikethroughText is "1". Any other status
                            // changes only the row's text.
                            switch(itemStatus){
                                case "34":
                                    switch(strikethroughText){
                                        case "1":
                                            sCI.Font = regular;
                                            break;
                                        case "0":
                                            sCI.Font = regular;
                                            break;
                                    }
                                    textLengthPixels = g.MeasureString(sCI.Text,regular).Width;
                                    pixels = (int)(textLengthPixels)+1;
                                    sCI.Width = pixels;
                                    switch(multiColorFonts){
                                        case "1":
                                            newShoppingCartItem.ForeColor =  Color.FromArgb(uncheckedItemColorR,uncheckedItemColorG,uncheckedItemColorB);
                                            break;
                                        case "0":
                                            newShoppingCartItem.ForeColor =  Color.Black;
                                            break;
                                    }
                                    sCCB.Image = itemUnChecked;
                                    sCCB.Size = new Size(34,33);
                                    break;
                                case "40":
                                    switch(strikethroughText){
                                        case "1":
                                            sCI.Font = strikeOut;
                                            textLengthPixels = g.MeasureString(sCI.Text,strikeOut).Width;
                                            pixels = (int)(textLengthPixels)+1;
                                            sCI.Width = pixels;
                                            break;
                                        case "0":
                                            sCI.Font = regular;
                                            textLengthPixels = g.MeasureString(sCI.Text,regular).Width;
                                            pixels = (int)(textLengthPixels)+1;
                                            sCI.Width = pixels;
                                            break;
                                    }
                                    switch(multiColorFonts){
                                        case "1":
                                            newShoppingCartItem.ForeColor =  Color.FromArgb(checkedItemColorR,checkedItemColorG,checkedItemColorB);
                                            break;
                                        case "0":
                                            newShoppingCartItem.ForeColor =  Color.Black;
                                            break;
                                    }
                                    sCCB.Image = itemChecked;
                                    sCCB.Size = new Size(40,34);
                                    break;
                            }
                            currentPos++;
                        }
                    }
                    else{ cartItems.Add(newShoppingCartItem.Text+"|34"); }
                }
                else{ cartItems.Add(newShoppingCartItem.Text+"|34"); }
            }
            // Both advance only after the row is placed and the list is updated, keeping the _i
            // names aligned with cartItems positions.
            counter++;
            drawingPoint = drawingPoint+50;
            // Clearing the box also stops the second key handler from adding the same text again
            // when one Enter press reaches both the form and the text box.
            itemEntry.Text = "";
            g.Dispose();
        }

        //Macro:
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent() {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
        	this.mainMenu1 = new System.Windows.Forms.MainMenu();
        	this.fileMenu = new System.Windows.Forms.MenuItem();
        	this.openItem = new System.Windows.Forms.MenuItem();
        	this.saveItem = new System.Windows.Forms.MenuItem();
        	this.clearItem = new System.Windows.Forms.MenuItem();
        	this.exitMenu = new System.Windows.Forms.MenuItem();
        	this.addItemToCart = new System.Windows.Forms.PictureBox();
        	this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        	this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
        	this.itemEntry = new System.Windows.Forms.TextBox();
        	this.panel1 = new System.Windows.Forms.Panel();
        	this.SuspendLayout();
        	// 
        	// mainMenu1
        	// 
        	this.mainMenu1.MenuItems.Add(this.fileMenu);
        	this.mainMenu1.MenuItems.Add(this.exitMenu);
        	// 
        	// fileMenu
        	// 
        	this.fileMenu.MenuItems.Add(this.openItem);
        	this.fileMenu.MenuItems.Add(this.saveItem);
        	this.fileMenu.MenuItems.Add(this.clearItem);
        	this.fileMenu.Text = "File";
        	// 
        	// openItem
        	// 
        	this.openItem.Text = "Open";
        	this.openItem.Click += new System.EventHandler(this.openItem_Click);
        	// 
        	// saveItem
        	// 
        	this.saveItem.Text = "Save";
        	this.saveItem.Click += new System.EventHandler(this.saveItem_Click);
        	// 
        	// clearItem
        	// 
        	this.clearItem.Text = "Clear";
        	this.clearItem.Click += new System.EventHandler(this.clearItem_Click);
        	// 
        	// exitMenu
        	// 
        	this.exitMenu.Text = "Exit";
        	this.exitMenu.Click += new System.EventHandler(this.exitMenu_Click);
        	// 
        	// addItemToCart
        	// 
        	this.addItemToCart.BackColor = System.Drawing.Color.Transparent;
        	this.addItemToCart.Image = ((System.Drawing.Image)(resources.GetObject("addItemToCart.Image")));
        	this.addItemToCart.Location = new System.Drawing.Point(415, 65);
        	this.addItemToCart.Name = "addItemToCart";
        	this.addItemToCart.Size = new System.Drawing.Size(49, 49);
        	this.addItemToCart.Click += new System.EventHandler(this.addItemToCart_Click);
        	// 
        	// openFileDialog1
        	// 
        	this.openFileDialog1.FileName = "Select a file (.txt)";
        	// 
        	// itemEntry
        	// 
        	this.itemEntry.BackColor = System.Drawing.Color.White;
        	this.itemEntry.BorderStyle = System.Windows.Forms.BorderStyle.None;
        	this.itemEntry.Location = new System.Drawing.Point(93, 77);
        	this.itemEntry.Name = "itemEntry";
        	this.itemEntry.Size = new System.Drawing.Size(299, 41);
        	this.itemEntry.TabIndex = 1;
        	this.itemEntry.KeyDown += new System.Windows.Forms.KeyEventHandler(this.itemEntry_KeyDown);
        	// 
        	// panel1
        	// 
        	this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
        	            | System.Windows.Forms.AnchorStyles.Left)
        	            | System.Windows.Forms.AnchorStyles.Right)));
        	this.panel1.AutoScroll = true;
        	this.panel1.BackColor = System.Drawing.Color.Transparent;
        	this.panel1.Location = new System.Drawing.Point(0, 155);
        	this.panel1.Name = "panel1";
        	this.panel1.Size = new System.Drawing.Size(505, 381);
        	this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_onPaint);
        	// 
        	// Form1
        	// 
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        	this.KeyPreview = true;
        	this.ClientSize = new System.Drawing.Size(480, 536);
        	this.Controls.Add(this.panel1);
        	this.Controls.Add(this.itemEntry);
        	this.Controls.Add(this.addItemToCart);
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.Location = new System.Drawing.Point(0, 52);
        	this.Menu = this.mainMenu1;
        	this.Name = "Form1";
        	this.Text = "Shopping Cart";
        	this.Load += new System.EventHandler(this.Form1_Load);
        	this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
        	this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
        	this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Paints the background image at the form's top-left once Form1_Load has loaded it. Errors
        /// are shown in a message box rather than thrown from painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            try{
                if(background != null){ e.Graphics.DrawImage(background, 0, 0); }
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }

        }
        /// <summary>
        /// Loading must follow this order: settings first, since the image and language paths come
        /// from them; then images; then captions for the four header labels and the menu. Each
        /// label is sized to its measured text width plus one pixel, and 24 high. A failure skips
        /// the remaining steps and is shown in a message box, so the form can appear with some
        /// images or captions missing.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e) {
            try{
                getStartupSettings(); //get settings from registry
                itemBackground = new System.Drawing.Bitmap(imageLocation+"bottom_background.png"); //load background image from disk
                background = new System.Drawing.Bitmap(imageLocation+"background_no_labels.png"); //load background image from disk
                labelBackground = new System.Drawing.Bitmap(imageLocation+"label_background.png"); //load background image from disk
                itemUnChecked = new System.Drawing.Bitmap(imageLocation+"unchecked.png"); //load image from disk
                itemChecked = new System.Drawing.Bitmap(imageLocation+"checked.png"); //load image from disk
                itemSeperator = new System.Drawing.Bitmap(imageLocation+"separator_line.png"); //load image from disk
                getLanguage(); //get language
                
                shoppingCartLabel enterNewShoppingItemLabel = new shoppingCartLabel();
                enterNewShoppingItemLabel.Text = enterNewShoppingItemL;
                enterNewShoppingItemLabel.Font = labelFont;
                Graphics g = CreateGraphics();
                float textLengthPixels = 0;
                textLengthPixels = g.MeasureString(enterNewShoppingItemLabel.Text,labelFont).Width;
                g.Dispose();
                int pixels = (int)(textLengthPixels)+1;
                enterNewShoppingItemLabel.ForeColor = Color.Black;
                enterNewShoppingItemLabel.BackColor = Color.Black;
                // The captions sit in two columns, x 19 and 409, on two lines: y 25 above the
                // entry box and y 127 above the list.
                enterNewShoppingItemLabel.Location = new System.Drawing.Point(19,25);
                enterNewShoppingItemLabel.Size = new System.Drawing.Size(pixels,24);
                this.Controls.Add(enterNewShoppingItemLabel);
                enterNewShoppingItemLabel.BringToFront();
                shoppingCartLabel addLabel = new shoppingCartLabel();
                addLabel.Text = addL;
                addLabel.Font = labelFont;
                g = CreateGraphics();
                textLengthPixels = 0;
                textLengthPixels = g.MeasureString(addLabel.Text,labelFont).Width;
                g.Dispose();
                pixels = (int)(textLengthPixels)+1;
                addLabel.ForeColor = Color.Black;
                addLabel.BackColor = Color.Black;
                addLabel.Location = new System.Drawing.Point(409,25);
                addLabel.Size = new System.Drawing.Size(pixels,24);
                this.Controls.Add(addLabel);
                addLabel.BringToFront();
                shoppingCartLabel itemListLabel = new shoppingCartLabel();
                itemListLabel.Text = itemListL;
                itemListLabel.Font = labelFont;
                g = CreateGraphics();
                textLengthPixels = 0;
                textLengthPixels = g.MeasureString(itemListLabel.Text,labelFont).Width;
                g.Dispose();
                pixels = (int)(textLengthPixels)+1;
                itemListLabel.ForeColor = Color.Black;
                itemListLabel.BackColor = Color.Black;
                itemListLabel.Location = new System.Drawing.Point(19,127);
                itemListLabel.Size = new System.Drawing.Size(pixels,24);
                this.Controls.Add(itemListLabel);
                itemListLabel.BringToFront();
                shoppingCartLabel statusLabel = new shoppingCartLabel();
                statusLabel.Text = statusL;
                statusLabel.Font = labelFont;
                g = CreateGraphics();
                textLengthPixels = 0;
                textLengthPixels = g.MeasureString(statusLabel.Text,labelFont).Width;
                g.Dispose();
                pixels = (int)(textLengthPixels)+1;
                statusLabel.ForeColor = Color.Black;
                statusLabel.BackColor = Color.Black;
                statusLabel.Location = new System.Drawing.Point(409,127);
                statusLabel.Size = new System.Drawing.Size(pixels,24);
                this.Controls.Add(statusLabel);
                statusLabel.BringToFront();
                // The language file's captions replace the designer's default menu texts.
                this.fileMenu.Text = fileMenuL;
                this.openItem.Text = openMenuItemL;
                this.saveItem.Text = saveMenuItemL;
                this.clearItem.Text = clearMenuItemL;
                this.exitMenu.Text = exitMenuL;
                // Set last, so the first row lands at y 10 with the suffix _0.
                counter = 0;
                drawingPoint = 10;
                this.itemEntry.Focus();
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }

        //Event Handlers:
        private void addItemToCart_Click(object sender, System.EventArgs e) {
            // An empty entry box is ignored, so no blank rows are added by clicking.
            try{
                if(itemEntry.Text != ""){ addNewItemToCart(itemEntry.Text,false); }
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// Clears the cart only after a file is chosen, so cancelling keeps the current list. Each
        /// line, even an empty one, becomes a row in file order through the loaded-item path of
        /// addNewItemToCart. A read error partway through leaves the rows added so far.
        /// </summary>
        private void openItem_Click(object sender, System.EventArgs e){
            try{
                openFileDialog1.Filter = "Text Documents (*.txt)|*.txt";
                DialogResult result = this.openFileDialog1.ShowDialog();
                if(result == DialogResult.OK){
            		clearCart();
                    string fileName = openFileDialog1.FileName;
                    System.IO.FileStream fs = new System.IO.FileStream(fileName,System.IO.FileMode.Open,System.IO.FileAccess.Read);
                    System.IO.StreamReader readShoppingList = new System.IO.StreamReader(fs);
            		string lineRead = readShoppingList.ReadLine();
            		while(lineRead != null){
            			addNewItemToCart(lineRead,true);
            			lineRead = readShoppingList.ReadLine();
            		}
            		readShoppingList.Close();
            		fs.Close();
                }
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void clearItem_Click(object sender, System.EventArgs e){
        	try{
        		// Drops the list without offering to save.
        		clearCart();
        	}
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void saveItem_Click(object sender, System.EventArgs e){
        	try{
        	    // Saves and keeps the program running.
        	    saveCart(false);
        	}
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// AutoScrollPosition reads back as negative offsets but is set with positive ones, so
        /// negating the value read gives the current offset. Scrolled 200 down, Up sets 120 and
        /// Down sets 280. With KeyPreview set, this handler also sees keys typed in the entry box.
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e){
            try{
                if(e.KeyCode == Keys.Up){ panel1.AutoScrollPosition = new Point(0,-panel1.AutoScrollPosition.Y-80); }
                if(e.KeyCode == Keys.Down){ panel1.AutoScrollPosition = new Point(0,-panel1.AutoScrollPosition.Y+80); }
                if(e.KeyCode == Keys.Enter && itemEntry.Text != ""){ addNewItemToCart(itemEntry.Text,false); }
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void itemEntry_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e){
            try{
                // Runs after Form1_KeyDown for the same Enter press. By then the box is empty if
                // the form has already added the item.
                if(e.KeyCode == Keys.Enter && itemEntry.Text != ""){ addNewItemToCart(itemEntry.Text,false); }
            }
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void panel1_onPaint(object sender, System.Windows.Forms.PaintEventArgs e){
        	try{
        		// Draws a fixed 480 by 541 piece of the list background at the panel's top-left;
        		// it does not move with the scroll position.
        		if(itemBackground != null){ e.Graphics.DrawImage(itemBackground, 0, 0,new Rectangle(0, 0, 480, 541), GraphicsUnit.Pixel); }
        	}
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void exitMenu_Click(object sender, System.EventArgs e){
        	try{
        		// Offers a save only when the prompt setting is exactly "True" and the list has
        		// entries; otherwise the thread ends at once. Cancel, or a cancelled save dialog
        		// after Yes, leaves the program running.
        		if(promptToSaveOnExitWithNonEmptyCart == "True"){
        			if(cartItems.Count > 0){
        				switch(MessageBox.Show("Save current cart?", "Save on Exit", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)){
        					case DialogResult.Yes:
                                saveCart(true);
                                break;
                            case DialogResult.No:
                                Application.ExitThread();
                                break;
                        }
        			}
        			else{ Application.ExitThread(); }
        		}
        		else{ Application.ExitThread(); }
        	}
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e){
        	try{
        		// Applies the same rules as the Exit menu, but through e.Cancel: Cancel keeps the
        		// form open, and No ends the thread.
        		if(promptToSaveOnExitWithNonEmptyCart == "True"){
        			if(cartItems.Count > 0){
        				switch(MessageBox.Show("Save current cart?", "Save on Exit", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)){
        					case DialogResult.Yes:
        						// A cancelled save dialog keeps the form open.
        						e.Cancel = true;
        						saveCart(true);
                                break;
                            case DialogResult.No:
                                Application.ExitThread();
                                break;
                            case DialogResult.Cancel:
                                e.Cancel = true;
                                break;
                        }
        			}
        			else{ Application.ExitThread(); }
        		}
        		else{ Application.ExitThread(); }
        	}
            catch (Exception ex){
                MessageBox.Show(ex.Message+"\r\n\r\n"+ex.InnerException,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
            }
        }
        #endregion

    }
}
