/*
 * Drives Form1 through its private handlers and a real message loop, then checks the window's
 * rows, the static cart list and any saved file. Each test gets a new instance, whose constructor
 * clears the shared list before building a fresh Form1; xUnit then calls Dispose to release it.
 * Private fields and methods are reached by reflection through Field and Call. Key presses go
 * straight into the entry box's window procedure, and dialogs are answered by a timer that polls
 * the open forms. Tests whose dialogs come from exit or close use Run so that a message loop
 * exists; the others just Show the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Shopping_Cart.Tests
{
    /// <summary>
    /// Runs Form1 as Program does, with the settings, pictures and language file that the build
    /// ships, and answers the program's message boxes and dialogs as a user would.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The test output folder, where the Registry and Languages folders are looked up; one test
        /// writes and deletes a language file here.
        /// </summary>
        static readonly string installDir = AppDomain.CurrentDomain.BaseDirectory;
        readonly Form1 form;
        /// <summary>
        /// Captions of the dialogs answered, in order.
        /// </summary>
        readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// The file name that the last file dialog answered showed before it was typed over.
        /// </summary>
        string shownFileName;

        /// <summary>
        /// A static constructor runs once, before the first instance constructor, so the variable
        /// is already set when any Form1 is built.
        /// </summary>
        static Form1Tests()
        {
            // What the README's start command sets: the shipped settings, read as HKEY_LOCAL_MACHINE.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(installDir, "Registry"));
        }

        public Form1Tests()
        {
            // One program runs one Form1; the list it keeps is static.
            Form1.cartItems.Clear();
            form = new Form1();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        T Field<T>(string name)
        {
            // Reads a private instance field of Form1 by name; a misspelt name makes GetField
            // return null and this throws, and T must match the field's type.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Call(object target, string method, params object[] args)
        {
            // Looks the method up on the runtime type of target, so the same helper reaches
            // Form1's handlers, a row's OnClick and the text box's WndProc; exceptions thrown
            // inside arrive wrapped in TargetInvocationException.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Answers the next dialogs that open, one answer each: the button to click and, for a
        /// file dialog, the file name to type.
        /// </summary>
        void Answer(params string[][] answers)
        {
            // Answers are used in the order given, one for each dialog that is found.
            Queue<string[]> left = new Queue<string[]>(answers);
            // Remembers the last dialog clicked, so that one is not answered twice while it is
            // still listed in OpenForms as it closes.
            Form answered = null;
            // A Windows Forms timer ticks on the UI thread, including inside a dialog's modal
            // loop, so it can click while the code that opened the dialog is still waiting.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f != answered && f.Visible);
                // No dialog open yet: wait for the next tick without taking an answer.
                if (dialog == null) return;
                string[] answer = left.Dequeue();
                // Stops ticking once the last answer is taken; if fewer dialogs open than answers
                // given, it keeps polling.
                if (left.Count == 0) timer.Dispose();
                answered = dialog;
                dialogs.Add(dialog.Text);
                // A two-part answer is for a file dialog, whose second ComboBox is used as the
                // file-name box; its text is kept in shownFileName before it is replaced.
                if (answer.Length > 1){
                    ComboBox fileName = dialog.Controls.OfType<ComboBox>().ElementAt(1);
                    shownFileName = fileName.Text;
                    fileName.Text = answer[1];
                }
                // First throws if no button has that caption, so each answer must match the
                // dialog's button text exactly.
                dialog.Controls.OfType<Button>().First(b => b.Text == answer[0]).PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Runs the message loop as Program.Main does, with the user's steps once the window shows;
        /// returns when the program exits.
        /// </summary>
        void Run(Action steps)
        {
            // The steps start from Shown, inside the loop that modal dialogs and the Answer timer
            // need; Application.Run returns only when the form closes, so the steps must end by
            // exiting or closing it.
            form.Shown += delegate { steps(); };
            Application.Run(form);
        }

        /// <summary>
        /// Types the text into the entry box and presses Enter.
        /// </summary>
        void Add(string text)
        {
            Field<TextBox>("itemEntry").Text = text;
            Press(Keys.Enter);
        }

        /// <summary>
        /// Clicks the row control of that name, as the user clicks a row's text or box.
        /// </summary>
        void Click(string name)
        {
            // Raises the control's Click as a mouse click would; the name must exist in panel1, or
            // the lookup yields null and the call throws.
            Call(form.panel1.Controls[name], "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// The rows' texts, top to bottom as the window shows them.
        /// </summary>
        IEnumerable<string> Rows()
        {
            // Sorted by Top because the order of panel1.Controls need not match the order on
            // screen.
            return form.panel1.Controls.OfType<shoppingCartItem>().OrderBy(r => r.Top).Select(r => r.Text);
        }

        /// <summary>
        /// Presses the key in the entry box, where the focus stays.
        /// </summary>
        void Press(Keys key)
        {
            TextBox itemEntry = Field<TextBox>("itemEntry");
            // 0x100 is the Win32 key-down message, with the key code as wParam; sending it through
            // WndProc lets Form1's key handling see a real key press.
            Call(itemEntry, "WndProc", Message.Create(itemEntry.Handle, 0x100, (IntPtr)key, IntPtr.Zero));
        }

        static string NewFile()
        {
            // A fresh GUID name, so no two tests share a file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        }

        [Fact]
        public void StartTakesTheCaptionsFromTheLanguageFile()
        {
            form.Show();
            // Reverse lines the captions up with the expected list, which runs opposite to their
            // order in Controls.
            Assert.Equal(new[] { "Enter new shopping item", "Add", "Item list", "Status" }, form.Controls.OfType<shoppingCartLabel>().Select(l => l.Text).Reverse());
            Assert.Equal(new[] { "File", "Open...", "Save...", "Clear", "Exit" }, new[] { "fileMenu", "openItem", "saveItem", "clearItem", "exitMenu" }.Select(m => Field<MenuItem>(m).Text));
            Assert.True(Field<TextBox>("itemEntry").Focused);
        }

        [Fact]
        public void StartWithALanguageFileTooShortShowsTheErrorAndStops()
        {
            // This key lives in the shipped Registry folder set up by the static constructor; its
            // Language value names a file in Languages, given without its extension.
            RegistryKey settings = Registry.LocalMachine.CreateSubKey("Software\\galteLor's\\Shopping Cart v 2.1");
            File.WriteAllLines(Path.Combine(installDir, "Languages", "Short.txt"), new[] { "version", "Prompt = Item", "Add = Add" });
            settings.SetValue("Language", "Short");
            try{
                // The error box opens during Show, so the timer must already be running when Show
                // is called.
                Answer(new[] { "OK" });
                form.Show();
            }
            finally{
                settings.SetValue("Language", "English");
                File.Delete(Path.Combine(installDir, "Languages", "Short.txt"));
            }
            Assert.Equal(new[] { "Error" }, dialogs);
            Assert.Empty(form.Controls.OfType<shoppingCartLabel>());
            // The menu keeps the text "Open" rather than the language file's "Open...", showing
            // that no captions were applied.
            Assert.Equal("Open", Field<MenuItem>("openItem").Text);
        }

        [Fact]
        public void EnterOrTheAddPictureAddsARowUnderTheLast()
        {
            form.Show();
            Add("Milk");
            TextBox itemEntry = Field<TextBox>("itemEntry");
            itemEntry.Text = "Eggs";
            // The Add picture's click handler, called straight so the box's text is taken as
            // typed.
            Call(form, "addItemToCart_Click", form, EventArgs.Empty);
            Assert.Equal("", itemEntry.Text);
            // Each entry is the text, a bar and a number; across these tests an unticked row holds
            // 34 and a ticked one 40.
            Assert.Equal(new[] { "Milk|34", "Eggs|34" }, Form1.cartItems.Cast<string>());
            // Rows are 50 apart from a top of 10, so row 0 sits at 10 and row 1 at 60; the
            // separator lies 40 below its row's top.
            Assert.Equal(new[] { 10, 60 }, new[] { "ShoppingCartItem_0", "ShoppingCartItem_1" }.Select(r => form.panel1.Controls[r].Top));
            Assert.Equal(60, form.panel1.Controls["ShoppingCartCheckBox_1"].Top);
            Assert.Equal(100, form.panel1.Controls["ShoppingCartSeperatorLine_1"].Top);
            Assert.Same(Form1.itemUnChecked, ((PictureBox)form.panel1.Controls["ShoppingCartCheckBox_1"]).Image);
            Assert.Equal(Color.FromArgb(0, 0, 128), form.panel1.Controls["ShoppingCartItem_1"].ForeColor);
        }

        [Fact]
        public void EmptyTextAddsNothing()
        {
            form.Show();
            // Enter and the Add handler on an empty box must both be ignored.
            Press(Keys.Enter);
            Call(form, "addItemToCart_Click", form, EventArgs.Empty);
            Assert.Empty(Form1.cartItems);
            Assert.Empty(form.panel1.Controls);
        }

        [Theory]
        [InlineData("ShoppingCartItem_")]
        [InlineData("ShoppingCartCheckBox_")]
        public void ClickingARowTicksItToTheEndAndBack(string clicked)
        {
            form.Show();
            foreach (string item in new[] { "Milk", "Eggs", "Bread", "Jam" }) Add(item);
            // Row names follow screen position: the first click ticks Bread and moves it to the
            // end, leaving Jam as row 2, so the second click ticks Jam.
            Click(clicked + 2);
            Click(clicked + 2);
            Assert.Equal(new[] { "Milk|34", "Eggs|34", "Bread|40", "Jam|40" }, Form1.cartItems.Cast<string>());
            Control jam = form.panel1.Controls["ShoppingCartItem_3"];
            Assert.Equal(new object[] { "Jam", Form1.strikeOut, Color.FromArgb(0, 128, 0), Form1.itemChecked }, new object[] { jam.Text, jam.Font, jam.ForeColor, ((PictureBox)form.panel1.Controls["ShoppingCartCheckBox_3"]).Image });
            // Unticking Jam, now row 3, puts it just before the first ticked row, Bread.
            Click(clicked + 3);
            Assert.Equal(new[] { "Milk", "Eggs", "Jam", "Bread" }, Rows());
            jam = form.panel1.Controls["ShoppingCartItem_2"];
            Assert.Equal(new object[] { Form1.regular, Color.FromArgb(0, 0, 128), Form1.itemUnChecked }, new object[] { jam.Font, jam.ForeColor, ((PictureBox)form.panel1.Controls["ShoppingCartCheckBox_2"]).Image });
        }

        [Fact]
        public void AnUntickedItemGoesBeforeTheFirstTickedOneOrToTheEnd()
        {
            form.Show();
            Add("Milk");
            Add("Eggs");
            // Milk is ticked and moves last, giving [Eggs, Milk✓]; row 0 is then Eggs, which is
            // ticked too, giving [Milk✓, Eggs✓].
            Click("ShoppingCartItem_0");
            Click("ShoppingCartItem_0");
            // Unticking Eggs puts it before the first ticked row, giving [Eggs, Milk✓].
            Click("ShoppingCartItem_1");
            Assert.Equal(new[] { "Eggs|34", "Milk|40" }, Form1.cartItems.Cast<string>());
            // With no ticked row left, unticked Milk goes to the end.
            Click("ShoppingCartItem_1");
            Assert.Equal(new[] { "Eggs|34", "Milk|34" }, Form1.cartItems.Cast<string>());
            Assert.Equal(new[] { "Eggs", "Milk" }, Rows());
        }

        [Fact]
        public void WithStrikethroughAndColoursOffATickedRowKeepsTheRegularFontInBlack()
        {
            form.Show();
            // Both settings are static strings; they are set after Show so they override whatever
            // start-up loaded.
            Form1.strikethroughText = "0";
            Form1.multiColorFonts = "0";
            Add("Milk");
            Control milk = form.panel1.Controls["ShoppingCartItem_0"];
            Assert.Equal(Color.Black, milk.ForeColor);
            Click("ShoppingCartItem_0");
            Assert.Equal(new object[] { Form1.regular, Color.Black, Form1.itemChecked }, new object[] { milk.Font, milk.ForeColor, ((PictureBox)form.panel1.Controls["ShoppingCartCheckBox_0"]).Image });
        }

        [Fact]
        public void ClearRemovesEveryRowAndTheNextStartsAtTheTop()
        {
            form.Show();
            Add("Milk");
            Add("Eggs");
            Click("ShoppingCartItem_0");
            Call(form, "clearItem_Click", form, EventArgs.Empty);
            Assert.Empty(form.panel1.Controls);
            Assert.Empty(Form1.cartItems);
            Add("Tea");
            Add("Jam");
            // After Clear, numbering and placement start over, with row 0 back at the top at 10.
            Assert.Equal(10, form.panel1.Controls["ShoppingCartItem_0"].Top);
            Click("ShoppingCartItem_0");
            Assert.Equal(new[] { "Jam|34", "Tea|40" }, Form1.cartItems.Cast<string>());
            Assert.Equal(new[] { "Jam", "Tea" }, Rows());
        }

        [Fact]
        public void ExitAsksOnceThenSavesAndExits()
        {
            string file = NewFile();
            Run(delegate {
                Add("Milk");
                // First the confirmation box, then the Save As dialog with the path typed in.
                Answer(new[] { "Yes" }, new[] { "Save", file });
                Call(form, "exitMenu_Click", form, EventArgs.Empty);
            });
            Assert.Equal(new[] { "Save on Exit", "Save As" }, dialogs);
            Assert.Equal(new[] { "Milk" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void ExitWithAnEmptyListExitsAtOnce()
        {
            // An empty list opens no dialog; Run returns only because exiting ended the loop.
            Run(delegate { Call(form, "exitMenu_Click", form, EventArgs.Empty); });
            Assert.Empty(dialogs);
        }

        [Fact]
        public void ClosingTheWindowKeepsItRunningOnCancelOrACancelledSave()
        {
            bool keptRunning = false;
            Run(delegate {
                Add("Milk");
                // Cancel on the confirmation keeps the window open; next, Yes followed by Cancel
                // in the save dialog does the same; finally, No closes it without saving, which
                // ends Run.
                Answer(new[] { "Cancel" });
                form.Close();
                // Visible just after Close shows whether the close was refused.
                keptRunning = form.Visible;
                Answer(new[] { "Yes" }, new[] { "Cancel", NewFile() });
                form.Close();
                keptRunning &= form.Visible;
                Answer(new[] { "No" });
                form.Close();
            });
            Assert.True(keptRunning);
            Assert.Equal(new[] { "Save on Exit", "Save on Exit", "Save As", "Save on Exit" }, dialogs);
        }

        [Fact]
        public void SaveWritesTheListTopToBottomUnderTodaysDate()
        {
            // Fixes the culture of the test thread, so the expected date is formatted the same way
            // on any machine.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            string file = NewFile();
            form.Show();
            Add("Milk");
            Add("Eggs");
            Add("Bread");
            Click("ShoppingCartItem_0");
            Answer(new[] { "Save", file });
            Call(form, "saveItem_Click", form, EventArgs.Empty);
            // The file dialog offered today's date as the name before Answer typed over it.
            Assert.Equal(DateTime.Now.ToString("M-d-yyyy"), shownFileName);
            Assert.Equal(new[] { "Eggs", "Bread", "Milk" }, Rows());
            // Lines are written in screen order, so ticked Milk comes last.
            Assert.Equal(Rows(), File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void OpenClearsTheListThenAddsEachLineUnticked()
        {
            string file = NewFile();
            // The empty middle line should become a row with empty text, stored as "|34".
            File.WriteAllLines(file, new[] { "Tea", "", "Jam" });
            form.Show();
            Add("Milk");
            Click("ShoppingCartItem_0");
            Answer(new[] { "Open", file });
            Call(form, "openItem_Click", form, EventArgs.Empty);
            Assert.Equal(new[] { "Tea", "", "Jam" }, Rows());
            Assert.Equal(new[] { "Tea|34", "|34", "Jam|34" }, Form1.cartItems.Cast<string>());
            // Every row loads unticked, and the previously ticked Milk is gone.
            Assert.All(form.panel1.Controls.OfType<shoppingCartItemCheckBox>(), box => Assert.Same(Form1.itemUnChecked, box.Image));
            File.Delete(file);
        }

        [Fact]
        public void UpAndDownScrollALongListIntoView()
        {
            form.Show();
            for (int i = 0; i < 12; i++) Add("Item" + i);
            Control first = form.panel1.Controls["ShoppingCartItem_0"];
            Control last = form.panel1.Controls["ShoppingCartItem_11"];
            // Twelve rows put the last top at 10 + 11 × 50 = 560, so its bottom lies below the
            // client area.
            Assert.True(form.panel1.Top + last.Bottom > form.ClientSize.Height);
            Press(Keys.Down);
            // One Down moves every row up 80, taking row 0 from 10 to -70.
            Assert.Equal(10 - 80, first.Top);
            Press(Keys.Down);
            Press(Keys.Down);
            Assert.True(form.panel1.Top + last.Bottom <= form.ClientSize.Height);
            Add("Item12");
            // A new row is placed 50 below the current last row's scrolled position.
            Assert.Equal(last.Top + 50, form.panel1.Controls["ShoppingCartItem_12"].Top);
            for (int i = 0; i < 4; i++) Press(Keys.Up);
            // Four Ups against three Downs still stop with row 0 at 10, so scrolling never goes
            // above the top.
            Assert.Equal(10, first.Top);
        }
    }
}
