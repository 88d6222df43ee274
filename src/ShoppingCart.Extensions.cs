/*
 * Custom WinForms controls for a cart list in which each row pairs a text control with a
 * picture-box check mark, linked by the shared numeric suffix of their names. The text controls
 * fake transparency by painting part of a shared background image from Form1 before they draw
 * their text. Clicking either control of a row flips its entry in Form1.cartItems, a list of
 * "name|34" (unchecked) or "name|40" (checked) strings kept with unchecked entries ahead of
 * checked ones. The click then rewrites every row from that list by position. The check box's
 * width doubles as the row's state, so the sizes set here must keep widths 34 and 40.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Shopping_Cart
{
    /// <summary>
    /// Base for the cart item text: paints the part of Form1.itemBackground that lies under the
    /// control, so each row shows the matching slice of one shared image.
    /// </summary>
    public class TransparentControlBase : Control
    {
        /// <summary>
        /// Set once any background pass has run; subclasses draw their text only after that.
        /// </summary>
        protected bool HasBackground = false;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            HasBackground = true;
            // Bounds is the source rectangle, in parent coordinates, so a control at (10, 50)
            // sized 100x20 copies that same 100x20 area of the image to its own origin.
            e.Graphics.DrawImage(Form1.itemBackground, 0, 0, Bounds, GraphicsUnit.Pixel); //for transparency
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Repaint so the new text is drawn; the row refresh in the click handlers relies on
            // this when it reassigns Text.
            Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // A new parent changes what lies behind the control, so it must repaint.
            Invalidate();
        }
    }

    /// <summary>
    /// Same as the base above, but draws all of Form1.labelBackground unscaled at the control's
    /// origin instead of a slice matched to its position.
    /// </summary>
    public class TransparentControlBase2 : Control
    {
        protected bool HasBackground = false;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            HasBackground = true;
            e.Graphics.DrawImage(Form1.labelBackground, 0, 0); //for transparency
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Invalidate();
        }
    }

    public class shoppingCartLabel : TransparentControlBase2
    {
        /// <summary>
        /// Kept for the getter; drawing reads the alignment from format.
        /// </summary>
        ContentAlignment alignment = ContentAlignment.TopLeft;
        StringFormat format = null;
        Bitmap off_screen = null;

        public shoppingCartLabel()
        {
            // A default StringFormat lays text out near/near, which matches the TopLeft default of
            // alignment.
            format = new StringFormat();
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
                // Only the three top alignments change format; any other value is stored and
                // returned by the getter but leaves the previous string layout in place.
                switch (alignment)
                {
                    case ContentAlignment.TopCenter:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopLeft:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopRight:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Text is drawn only once a background pass has set HasBackground; before that, the
            // paint only prepares an off-screen bitmap and draws nothing to e.Graphics.
            if (HasBackground)
            {
                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                {
                    // The layout rectangle is the whole control, so wider text wraps or is clipped
                    // at its edge; the click handlers set cart item widths to the measured text
                    // width.
                    e.Graphics.DrawString(this.Text,
                        this.Font,
                        brush,
                        new Rectangle(0, 0, this.Width, this.Height), format);
                }
            }
            else
            {
                // Created at the first such paint, at the client size of that moment; later
                // resizes keep the old bitmap.
                if (off_screen == null) off_screen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                using (Graphics g = Graphics.FromImage(off_screen))
                using (SolidBrush backgroundBrush = new SolidBrush(Parent.BackColor))
                {
                    g.Clear(BackColor);
                    g.FillRectangle(backgroundBrush, ClientRectangle);
                }
            }
        }
    }

    /// <summary>
    /// Text half of a cart row; its name must be ShoppingCartItem_ followed by the row index, and a
    /// sibling named ShoppingCartCheckBox_ with the same index holds its check mark.
    /// </summary>
    public class shoppingCartItem : TransparentControlBase
    {
        ContentAlignment alignment = ContentAlignment.TopLeft;
        StringFormat format = null;
        Bitmap off_screen = null;

        public shoppingCartItem()
        {
            format = new StringFormat();
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
                switch (alignment)
                {
                    case ContentAlignment.TopCenter:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopLeft:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopRight:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                }
            }
        }

        /// <summary>
        /// Toggles this row's entry in Form1.cartItems, then redraws every row from the list, so
        /// the row clicked may afterwards show a different item.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Convert.ToInt32 throws FormatException if what is left after removing the prefix is
            // not an integer.
            int _idnumber = Convert.ToInt32(this.Name.Replace("ShoppingCartItem_", ""));
            shoppingCartItem shoppingCartItem = null;
            shoppingCartItemCheckBox shoppingCartCheckBox = null;
            foreach (Control control in this.Parent.Controls)
            {
                // Only the check box is looked up here; the entry string is built from this
                // control's own Text.
                if (control.Name == "ShoppingCartCheckBox_" + _idnumber) shoppingCartCheckBox = (shoppingCartItemCheckBox)control;
            }
            // The check box's width is the row's state: 40 means checked, 34 unchecked; any other
            // width skips the toggle, but the rows are still rewritten below.
            switch (shoppingCartCheckBox.Width)
            {
                case 40: //is checked
                    // Remove drops only the first equal entry, so with two checked rows of the
                    // same name, the earlier row's entry is the one removed.
                    Form1.cartItems.Remove(this.Text + "|40");
                    shoppingCartCheckBox.Image = Form1.itemUnChecked;
                    shoppingCartCheckBox.Size = new Size(34, 33);
                    int positionOf40 = 0;
                    bool none34 = true;
                    // Finds the first checked entry and notes whether any unchecked entry comes
                    // before it, so the newly unchecked entry can be placed at the end of the
                    // unchecked group.
                    for (int i = 0; i < Form1.cartItems.Count; i++)
                    {
                        if (Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1) == "40")
                        {
                            positionOf40 = i;
                            break;
                        }
                        if (Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1) == "34") none34 = false;
                    }
                    // Worked cases: for [a|34, b|34, c|40] the scan stops at 2 with none34 false,
                    // so d|34 is inserted at 2, giving [a|34, b|34, d|34, c|40]; for [c|40] or an
                    // empty list none34 stays true and d|34 goes to index 0; for [a|34, b|34] no
                    // 40 is found, positionOf40 stays 0 and d|34 is appended.
                    if (none34) Form1.cartItems.Insert(0, this.Text + "|34");
                    else if (positionOf40 == 0) Form1.cartItems.Add(this.Text + "|34");
                    else if (Form1.cartItems[positionOf40 - 1].ToString().Substring(Form1.cartItems[positionOf40 - 1].ToString().IndexOf("|") + 1) == "40") Form1.cartItems.Insert(positionOf40 - 1, this.Text + "|34");
                    else Form1.cartItems.Insert(positionOf40, this.Text + "|34");
                    break;
                case 34: //is not checked
                    Form1.cartItems.Remove(this.Text + "|34");
                    shoppingCartCheckBox.Image = Form1.itemChecked;
                    shoppingCartCheckBox.Size = new Size(40, 34);
                    // Checking appends the entry, so the most recently checked item is last in the
                    // list.
                    Form1.cartItems.Add(this.Text + "|40");
                    break;
            }
            // Reset before the refresh loop; each pass reassigns them from the controls whose
            // suffix equals the list index, and if none match, the previous pass's controls are
            // reused.
            shoppingCartItem = null;
            shoppingCartCheckBox = null;
            // Rewrites rows 0 to Count-1 from the list in order, which is how the ordering above
            // reaches the screen: row i shows entry i.
            for (int i = 0; i < Form1.cartItems.Count; i++)
            {
                // Splits at the first '|': the part before it is the display name, the part after
                // it is the state code.
                string name = Form1.cartItems[i].ToString().Substring(0, Form1.cartItems[i].ToString().IndexOf("|"));
                string check = Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1);
                foreach (Control control in this.Parent.Controls)
                {
                    if (control.Name == "ShoppingCartCheckBox_" + i) shoppingCartCheckBox = (shoppingCartItemCheckBox)control;
                    else if (control.Name == "ShoppingCartItem_" + i) shoppingCartItem = (shoppingCartItem)control;
                }
                shoppingCartItem.Text = name;
                // A fresh Graphics for each row, disposed at the end of the pass, used only to
                // measure text.
                Graphics g = this.CreateGraphics();
                float width = 0.0f;
                // An entry whose code is neither 34 nor 40 keeps its old font, width, color and
                // image; only its text changes.
                switch (check)
                {
                    case "34":
                        // For unchecked rows both setting values give the regular font; any other
                        // value leaves the font unchanged, but the width is still measured with
                        // the regular font.
                        switch (Form1.strikethroughText)
                        {
                            case "1":
                            case "0":
                                shoppingCartItem.Font = Form1.regular;
                                break;
                        }
                        width = g.MeasureString(shoppingCartItem.Text, Form1.regular).Width;
                        // Truncating and adding one keeps the width at least the measured text:
                        // 87.6 gives 88, and 87.0 also gives 88.
                        int virtualWidth = (int)width + 1;
                        shoppingCartItem.Width = virtualWidth;
                        // With multiColorFonts "1" the unchecked RGB triple from Form1 is used,
                        // with "0" black; any other value keeps the current color.
                        switch (Form1.multiColorFonts)
                        {
                            case "1":
                                shoppingCartItem.ForeColor = System.Drawing.Color.FromArgb(Form1.uncheckedItemColorR, Form1.uncheckedItemColorG, Form1.uncheckedItemColorB);
                                break;
                            case "0":
                                shoppingCartItem.ForeColor = System.Drawing.Color.Black;
                                break;
                        }
                        shoppingCartCheckBox.Image = Form1.itemUnChecked;
                        // This size restores width 34, the unchecked code read by the next click.
                        shoppingCartCheckBox.Size = new Size(34, 33);
                        break;
                    case "40":
                        // strikethroughText "1" crosses out checked rows and sizes them to the
                        // struck-out font; "0" uses the regular font; any other value leaves font
                        // and width as they were.
                        switch (Form1.strikethroughText)
                        {
                            case "1":
                                shoppingCartItem.Font = Form1.strikeOut;
                                width = g.MeasureString(shoppingCartItem.Text, Form1.strikeOut).Width;
                                virtualWidth = (int)width + 1;
                                shoppingCartItem.Width = virtualWidth;
                                break;
                            case "0":
                                shoppingCartItem.Font = Form1.regular;
                                width = g.MeasureString(shoppingCartItem.Text, Form1.regular).Width;
                                virtualWidth = (int)width + 1;
                                shoppingCartItem.Width = virtualWidth;
                                break;
                        }
                        switch (Form1.multiColorFonts)
                        {
                            case "1":
                                shoppingCartItem.ForeColor = System.Drawing.Color.FromArgb(Form1.checkedItemColorR, Form1.checkedItemColorG, Form1.checkedItemColorB);
                                break;
                            case "0":
                                shoppingCartItem.ForeColor = System.Drawing.Color.Black;
                                break;
                        }
                        shoppingCartCheckBox.Image = Form1.itemChecked;
                        // Width 40 is the checked code read by the next click.
                        shoppingCartCheckBox.Size = new Size(40, 34);
                        break;
                }
                g.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Same drawing rule as the label: text appears only after a background pass has run.
            if (HasBackground)
            {
                using (SolidBrush brush = new SolidBrush(this.ForeColor))
                {
                    e.Graphics.DrawString(this.Text,
                        this.Font,
                        brush,
                        new Rectangle(0, 0, this.Width, this.Height), format);
                }
            }
            else
            {
                if (off_screen == null) off_screen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                using (Graphics g = Graphics.FromImage(off_screen))
                using (SolidBrush backgroundBrush = new SolidBrush(Parent.BackColor))
                {
                    g.Clear(BackColor);
                    g.FillRectangle(backgroundBrush, ClientRectangle);
                }
            }
        }
    }

    /// <summary>
    /// Check-mark half of a cart row, named ShoppingCartCheckBox_ plus the row index; clicking it
    /// has the same effect as clicking the row's text.
    /// </summary>
    public class shoppingCartItemCheckBox : PictureBox
    {
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Same FormatException rule on the name suffix as the item's handler.
            int _idnumber = Convert.ToInt32(this.Name.Replace("ShoppingCartCheckBox_", ""));
            shoppingCartItem shoppingCartItem = null;
            shoppingCartItemCheckBox shoppingCartCheckBox = null;
            foreach (Control control in this.Parent.Controls)
            {
                // Unlike the item handler, this one needs the sibling text control, because the
                // entry string is built from that control's Text.
                if (control.Name == "ShoppingCartItem_" + _idnumber) shoppingCartItem = (shoppingCartItem)control;
                else if( control.Name == "ShoppingCartCheckBox_" + _idnumber) shoppingCartCheckBox = (shoppingCartItemCheckBox)control;
            }
            // Toggle and reordering follow the same rules and worked cases as the item handler: a
            // newly unchecked entry goes to the end of the unchecked group, and a checked one is
            // appended.
            switch (shoppingCartCheckBox.Width)
            {
                case 40: //is checked
                    Form1.cartItems.Remove(shoppingCartItem.Text + "|40");
                    shoppingCartCheckBox.Image = Form1.itemUnChecked;
                    shoppingCartCheckBox.Size = new Size(34, 33);
                    int positionOf40 = 0;
                    bool none34 = true;
                    for (int i = 0; i < Form1.cartItems.Count; i++)
                    {
                        if (Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1) == "40")
                        {
                            positionOf40 = i;
                            break;
                        }
                        if (Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1) == "34") none34 = false;
                    }
                    if (none34) Form1.cartItems.Insert(0, shoppingCartItem.Text + "|34");
                    else if (positionOf40 == 0) Form1.cartItems.Add(shoppingCartItem.Text + "|34");
                    else if (Form1.cartItems[positionOf40 - 1].ToString().Substring(Form1.cartItems[positionOf40 - 1].ToString().IndexOf("|") + 1) == "40") Form1.cartItems.Insert(positionOf40 - 1, shoppingCartItem.Text + "|34");
                    else Form1.cartItems.Insert(positionOf40, shoppingCartItem.Text + "|34");
                    break;
                case 34: //is not checked
                    Form1.cartItems.Remove(shoppingCartItem.Text + "|34");
                    shoppingCartCheckBox.Image = Form1.itemChecked;
                    shoppingCartCheckBox.Size = new Size(40, 34);
                    Form1.cartItems.Add(shoppingCartItem.Text + "|40");
                    break;
            }
            shoppingCartItem = null;
            shoppingCartCheckBox = null;
            // Rewrites all rows by list position, as in the item handler; the Graphics used for
            // measuring comes from this picture box.
            for (int i = 0; i < Form1.cartItems.Count; i++)
            {
                string name = Form1.cartItems[i].ToString().Substring(0, Form1.cartItems[i].ToString().IndexOf("|"));
                string check = Form1.cartItems[i].ToString().Substring(Form1.cartItems[i].ToString().IndexOf("|") + 1);
                foreach (Control control in this.Parent.Controls)
                {
                    if (control.Name == "ShoppingCartCheckBox_" + i) shoppingCartCheckBox = (shoppingCartItemCheckBox)control;
                    else if (control.Name == "ShoppingCartItem_" + i) shoppingCartItem = (shoppingCartItem)control;
                }
                shoppingCartItem.Text = name;
                Graphics g = this.CreateGraphics();
                float width = 0.0f;
                switch (check)
                {
                    case "34":
                        switch (Form1.strikethroughText)
                        {
                            case "1":
                            case "0":
                                shoppingCartItem.Font = Form1.regular;
                                break;
                        }
                        width = g.MeasureString(shoppingCartItem.Text, Form1.regular).Width;
                        int virtualWidth = (int)width + 1;
                        shoppingCartItem.Width = virtualWidth;
                        switch (Form1.multiColorFonts)
                        {
                            case "1":
                                shoppingCartItem.ForeColor = System.Drawing.Color.FromArgb(Form1.uncheckedItemColorR, Form1.uncheckedItemColorG, Form1.uncheckedItemColorB);
                                break;
                            case "0":
                                shoppingCartItem.ForeColor = System.Drawing.Color.Black;
                                break;
                        }
                        shoppingCartCheckBox.Image = Form1.itemUnChecked;
                        shoppingCartCheckBox.Size = new Size(34, 33);
                        break;
                    case "40":
                        // Each checked row's width is measured with the same font it is given, so
                        // struck-out text gets its own width.
                        switch (Form1.strikethroughText)
                        {
                            case "1":
                                shoppingCartItem.Font = Form1.strikeOut;
                                width = g.MeasureString(shoppingCartItem.Text, Form1.strikeOut).Width;
                                virtualWidth = (int)width + 1;
                                shoppingCartItem.Width = virtualWidth;
                                break;
                            case "0":
                                shoppingCartItem.Font = Form1.regular;
                                width = g.MeasureString(shoppingCartItem.Text, Form1.regular).Width;
                                virtualWidth = (int)width + 1;
                                shoppingCartItem.Width = virtualWidth;
                                break;
                        }
                        switch (Form1.multiColorFonts)
                        {
                            case "1":
                                shoppingCartItem.ForeColor = System.Drawing.Color.FromArgb(Form1.checkedItemColorR, Form1.checkedItemColorG, Form1.checkedItemColorB);
                                break;
                            case "0":
                                shoppingCartItem.ForeColor = System.Drawing.Color.Black;
                                break;
                        }
                        shoppingCartCheckBox.Image = Form1.itemChecked;
                        // Width 40 is the checked code read by the next click.
                        shoppingCartCheckBox.Size = new Size(40, 34);
                        break;
                }
                g.Dispose();
            }
        }
    }
}
