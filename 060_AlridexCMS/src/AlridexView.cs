/*
 * Shows one held order on a customer-facing Windows Forms display: the order items on the left,
 * and an optional image with subtotal, tax and total labels on the right. The constructor builds
 * the controls, creates a CmsController and subscribes to its init and order events.
 * OnInitReceived applies size, position, fonts, colors, texts and grill icons from controller
 * properties. OnOrderReceived stores the first held order's items in _lastItems and calls
 * FillOrdemItems to rebuild the owner-drawn ListBox, whose rows ItemBox_DrawItem paints from
 * OrderListItem data. CalcLabelPositions re-lays out the totals whenever panel1 resizes and
 * refills the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alridex.Messages.ORB;
using Alridex.Utils;
using Alridex.CMS;
using System.Globalization;

namespace Alridex.CMS
{
    /// <summary>
    /// The whole display stays hidden until an order with at least one held entry arrives, because
    /// OrderPanel starts invisible in InitializeComponent.
    /// </summary>
    public class AlridexView : Form
    {
        /// <summary>
        /// Created in the constructor; it raises both events handled here and answers every
        /// property lookup in OnInitReceived.
        /// </summary>
        private CmsController _cmsController;
        /// <summary>
        /// Items of the most recent held order, or null after a message with none; kept so a resize
        /// can rebuild the list without a new message.
        /// </summary>
        private System.Collections.Generic.List<Alridex.Messages.ORB.AlridexMessageItem> _lastItems;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel OrderPanel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.PictureBox ImageBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label TotalText;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label TaxText;
        private System.Windows.Forms.Label TaxValue;
        private System.Windows.Forms.Label TotalValue;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Label HeaderText;
        private System.Windows.Forms.ListBox ItemBox;
        private System.Windows.Forms.Label SubTotalValue;
        private System.Windows.Forms.Label SubTotalText;
        /// <summary>
        /// Grill icons, each loaded only when its property names a file; ItemBox_DrawItem draws
        /// icons only when all seven are non-null.
        /// </summary>
        private System.Drawing.Bitmap _imageNoGrill;
        private System.Drawing.Bitmap _imageAddGrill;
        private System.Drawing.Bitmap _imageExtraGrill;
        private System.Drawing.Bitmap _imageOnlyGrill;
        private System.Drawing.Bitmap _imageLightGrill;
        private System.Drawing.Bitmap _imageSubGrill;
        private System.Drawing.Bitmap _imagePlainGrill;
        /// <summary>
        /// Null until OnInitReceived sets it (default "ASTEXT"); only "ASIMAGE", in any case, turns
        /// on icon rows.
        /// </summary>
        private string _myDisplayGrillInstruction;

        /// <summary>
        /// InitializeComponent must run first so every control field exists before handlers, draw
        /// mode and layout touch them; the CalcLabelPositions call here finds _lastItems null, so
        /// it only positions labels.
        /// </summary>
        public AlridexView(string[] args)
        {
            this.InitializeComponent();
            CmsController cmsController = new CmsController(args, CmsSettings.Current);
            this._cmsController = cmsController;
            this._cmsController.OnInitDelegateEvent +=new CmsController.OnInitDelegate(this.OnInitReceived);
            this._cmsController.OnOrderDelegateEvent +=new CmsController.OnOrderDelegate(this.OnOrderReceived);
            // With OwnerDrawFixed every row is ItemHeight tall and painted only by
            // ItemBox_DrawItem; without that handler the rows would stay blank.
            this.ItemBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ItemBox.DrawItem +=new System.Windows.Forms.DrawItemEventHandler(this.ItemBox_DrawItem);
            this.CalcLabelPositions();
            // Right-aligns all three amounts so they line up at the panel edge; this replaces the
            // BottomLeft alignment InitializeComponent gives SubTotalValue.
            System.Drawing.ContentAlignment controlTextAlign = System.Drawing.ContentAlignment.TopRight;
            this.SubTotalValue.TextAlign = controlTextAlign;
            this.TaxValue.TextAlign = controlTextAlign;
            this.TotalValue.TextAlign = controlTextAlign;
        }

        /// <summary>
        /// Splits panel1 in half: text labels get half plus 35 px, value labels half minus 35 px,
        /// starting 5 px after the text. With width 307, dx is 153, TaxText is 188 wide, TaxValue
        /// starts at 193 and is 118 wide; 193+118 is 311, more than 307, so TaxValue is clamped to
        /// 114. The tax row keeps its Y; subtotal goes one line height plus 5 px above it, total
        /// one line height plus 10 px below it.
        /// </summary>
        private void CalcLabelPositions()
        {
            System.Drawing.Size bounds = this.panel1.Size;
            // A zero width, such as a collapsed panel, skips both layout and refill.
            if (bounds.Width > 0)
            {
                int dx = bounds.Width / 2;
                // Heights follow Font.Height so each label holds one line; the tax row is the
                // anchor every other row is placed from.
                this.TaxText.Size = new System.Drawing.Size(dx + 35, this.TaxText.Font.Height);
                this.TaxValue.Size = new System.Drawing.Size(dx - 35, this.TaxValue.Font.Height);
                this.TaxValue.Location = new System.Drawing.Point(dx + 35 + 5, this.TaxValue.Location.Y);
                if (this.TaxValue.Location.X + this.TaxValue.Width > bounds.Width)
                {
                    this.TaxValue.Size = new System.Drawing.Size(bounds.Width - this.TaxValue.Location.X, this.TaxValue.Height);
                }

                this.SubTotalText.Size = new System.Drawing.Size(dx + 35, this.SubTotalText.Font.Height);
                // Only Y changes for SubTotalText; its X stays where the designer or an earlier
                // pass put it.
                this.SubTotalText.Location = new System.Drawing.Point(this.SubTotalText.Location.X, this.TaxValue.Location.Y - (int)this.SubTotalText.Font.GetHeight() - 5);
                this.SubTotalValue.Size = new System.Drawing.Size(dx - 35, this.SubTotalValue.Font.Height);
                this.SubTotalValue.Location = new System.Drawing.Point(dx + 35 + 5, this.TaxValue.Location.Y - (int)this.SubTotalValue.Font.GetHeight() - 5);
                if (this.SubTotalValue.Location.X + this.SubTotalValue.Width > bounds.Width)
                {
                    this.SubTotalValue.Size = new System.Drawing.Size(bounds.Width - this.SubTotalValue.Location.X, this.SubTotalValue.Height);
                }

                this.TotalText.Size = new System.Drawing.Size(dx + 35, this.TotalText.Font.Height);
                // Ten pixels below the tax line, leaving room for the separator drawn between tax
                // and total.
                this.TotalText.Location = new System.Drawing.Point(this.TotalText.Location.X, this.TaxValue.Location.Y + (int)this.TotalText.Font.GetHeight() + 10);
                this.TotalValue.Size = new System.Drawing.Size(dx - 35, this.TotalValue.Font.Height);
                this.TotalValue.Location = new System.Drawing.Point(dx + 5 + 35, this.TaxValue.Location.Y + (int)this.TotalValue.Font.GetHeight() + 10);
                if (this.TotalValue.Location.X + this.TotalValue.Width > bounds.Width)
                {
                    this.TotalValue.Size = new System.Drawing.Size(bounds.Width - this.TotalValue.Location.X, this.TotalValue.Height);
                }

                // The separator sits 5 px under the tax line and runs from its own X to the
                // combined width of the tax labels; with X 23 and widths 188 and 114, it is 279 px
                // wide.
                this.pictureBox5.Location = new System.Drawing.Point(this.pictureBox5.Location.X, this.TaxValue.Location.Y + (int)this.TaxValue.Font.GetHeight() + 5);
                this.pictureBox5.Size = new System.Drawing.Size(this.TaxText.Size.Width + this.TaxValue.Size.Width - this.pictureBox5.Location.X, this.pictureBox5.Height);
                // FillOrdemItems works out how many rows fit from ItemBox's current height, so
                // refilling here updates that cap after each resize.
                this.FillOrdemItems();
            }
        }

        /// <summary>
        /// Rows with a non-empty grill type, "ASIMAGE" mode and all icons loaded get an icon
        /// column; other rows are text indented three spaces per Level. Any exception falls back to
        /// plain text at the row's top-left.
        /// </summary>
        private void ItemBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Selected rows are left unpainted; SelectionMode is None, so this rarely applies.
            if ((e.State & System.Windows.Forms.DrawItemState.Selected) > 0)
            {
                return;
            }
            
            System.Drawing.Rectangle rect = e.Bounds;
            try
            {
                // A non-OrderListItem entry makes this cast throw, which sends the row to the
                // fallback in the catch block.
                AlridexView.OrderListItem item = (AlridexView.OrderListItem)this.ItemBox.Items[e.Index];
                // One missing icon file is enough to draw every grill row as text instead.
                bool paintImageOption = this._imageAddGrill != null && this._imageNoGrill != null && this._imageSubGrill != null && this._imageExtraGrill != null && this._imageLightGrill != null && this._imageOnlyGrill != null && this._imagePlainGrill != null;
                if (item.GrillType.Length > 0 && this._myDisplayGrillInstruction.Equals("ASIMAGE", System.StringComparison.InvariantCultureIgnoreCase) && paintImageOption != false)
                {
                    string text = "";
                    text = item.Text;
                    // The width of "AA" is the unit for the icon column: if it measures 40 px, the
                    // icon spans Left+40 to Left+80, 5 px in from top and bottom, and the text
                    // starts at Left+80.
                    System.Drawing.SizeF size = e.Graphics.MeasureString("AA", e.Font);
                    string grillType = item.GrillType;
                    if (grillType != null)
                    {
                        // An unrecognised grill type draws no icon, but its text is still placed
                        // at the indented position.
                        switch (grillType)
                        {
                        case "ADD":
                            {
                                e.Graphics.DrawImage(this._imageAddGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "NO":
                            {
                                e.Graphics.DrawImage(this._imageNoGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "SUB":
                            {
                                e.Graphics.DrawImage(this._imageSubGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "EXTRA":
                            {
                                e.Graphics.DrawImage(this._imageExtraGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "LIGHT":
                            {
                                e.Graphics.DrawImage(this._imageLightGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "ONLY":
                            {
                                e.Graphics.DrawImage(this._imageOnlyGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }

                        case "PLAIN":
                            {
                                e.Graphics.DrawImage(this._imagePlainGrill, rect.Left + (int)size.Width, rect.Top + 5, (int)size.Width, rect.Height - 10);
                                break;
                            }
                        }
                    }

                    // Empty text skips drawing, leaving only the icon.
                    if (text.Length > 0)
                    {
                        System.Drawing.Rectangle textRect = new System.Drawing.Rectangle(rect.Left + (int)size.Width * 2, rect.Top, rect.Width, rect.Height);
                        e.Graphics.DrawString(item.Text, e.Font, new System.Drawing.SolidBrush(e.ForeColor), textRect, System.Drawing.StringFormat.GenericDefault);
                    }
                }
                else
                {
                    // TryParse leaves 0 for a null or non-numeric Level, and a negative level adds
                    // no spaces, so both draw without indent; Level "2" gives a six-space prefix.
                    int level = 0;
                    System.Int32.TryParse(item.Level, out level);
                    if (level == 0)
                    {
                        e.Graphics.DrawString(item.Text, e.Font, new System.Drawing.SolidBrush(e.ForeColor), rect, System.Drawing.StringFormat.GenericDefault);
                    }
                    else
                    {
                        string space = "";
                        for (; level > 0; level--)
                        {
                            space += "   ";
                        }

                        e.Graphics.DrawString(space + item.Text, e.Font, new System.Drawing.SolidBrush(e.ForeColor), rect, System.Drawing.StringFormat.GenericDefault);
                    }
                }
            }
            catch
            {
                // Index -1 is what an empty list passes, so the form's title text is drawn
                // instead.
                if (e.Index != -1 && this.ItemBox.Items.Count > 0)
                {
                    e.Graphics.DrawString(this.ItemBox.Items[e.Index].ToString(), e.Font, new System.Drawing.SolidBrush(e.ForeColor), (float)rect.Left, (float)rect.Top);
                }
                else
                {
                    e.Graphics.DrawString(this.Text, e.Font, new System.Drawing.SolidBrush(e.ForeColor), (float)rect.Left, (float)rect.Top);
                }
            }
        }

        /// <summary>
        /// Applies the controller's configuration to the form and every control, and loads the
        /// image and grill icons. It ends by clearing ItemBox; the rows come back on the next order
        /// message, or on a panel resize while _lastItems is set.
        /// </summary>
        private void OnInitReceived()
        {
            CmsSettings settings = CmsSettings.Current;
            this.Size = new System.Drawing.Size(settings.Width, settings.Height);
            // Manual start position makes Windows honour the Location set just below rather than
            // choosing its own.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            int vertical = 0;
            int horizontal = 0;
            // A non-numeric value places the form at 0 on that axis.
            if (!Int32.TryParse(this._cmsController.GetPropertyValueString("VERTICALPOS", "0"), out vertical))
            {
                vertical = 0;
            }

            if (!Int32.TryParse(this._cmsController.GetPropertyValueString("HORIZONTALPOS", "0"), out horizontal))
            {
                horizontal = 0;
            }

            this.Location = new System.Drawing.Point(horizontal, vertical);
            // Without a title bar the form is borderless and its caption empty.
            if (settings.ShowTitleBar)
            {
                this.Text = "Customer Monitor";
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            else
            {
                this.Text = string.Empty;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            }

            if (settings.ShowMouseCursor)
            {
                Cursor.Show();
            }
            else
            {
                Cursor.Hide();
            }

            // Text defaults are the property keys themselves, so a missing text shows its key on
            // screen.
            this.HeaderText.Text = this._cmsController.GetPropertyValueString("HELD_CUSTOMER_HEADER", "HELD_CUSTOMER_HEADER");
            // Font values use the "Family-STYLE-size" form parsed by ConvertToFont.
            this.HeaderText.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerHeaderFont", "Arial-BOLD-50"));
            this.HeaderText.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerHeaderFontColor", "BLACK"));
            this.HeaderText.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerHeaderBackgroundColor", "RED"));
            this.SubTotalText.Text = this._cmsController.GetPropertyValueString("HELD_CUSTOMER_SUB_TOTAL", "HELD_CUSTOMER_SUB_TOTAL");
            this.TaxText.Text = this._cmsController.GetPropertyValueString("HELD_CUSTOMER_TAX", "HELD_CUSTOMER_TAX");
            this.TotalText.Text = this._cmsController.GetPropertyValueString("HELD_CUSTOMER_TOTAL", "HELD_CUSTOMER_TOTAL");
            this.ItemBox.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerOrderFont", "Arial-BOLD-50"));
            // Row height must follow the new font, or owner-drawn rows would clip or overlap the
            // text.
            this.ItemBox.ItemHeight = this.ItemBox.Font.Height;
            this.ItemBox.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerOrderFontColor", "BLACK"));
            this.ItemBox.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerOrderBackgroundColor", "RED"));
            // Gives the area around the list the same background as the list.
            this.splitContainer1.Panel1.BackColor = this.ItemBox.BackColor;
            // The image is shown only when loading yields a positive width; without a file, the
            // image area takes the list's background color.
            string imageFile = this._cmsController.GetPropertyValueString("heldCustomerImage", "");
            if (imageFile.Length > 0)
            {
                System.Drawing.Bitmap image = Alridex.Utils.Util.BitmapZip(imageFile);
                if (image.Width > 0)
                {
                    this.ImageBox.Image = image;
                }
            }
            else
            {
                this.ImageBox.BackColor = this.ItemBox.BackColor;
            }

            this._myDisplayGrillInstruction = this._cmsController.GetPropertyValueString("displayGrillInstruction", "ASTEXT");
            // Each grill icon is loaded only when its key names a file; otherwise the field keeps
            // its earlier value, null on the first init.
            string noImageFile = this._cmsController.GetPropertyValueString("noGrillImage", "");
            if (noImageFile.Length > 0)
            {
                this._imageNoGrill = Alridex.Utils.Util.BitmapZip(noImageFile);
            }

            string addImageFile = this._cmsController.GetPropertyValueString("addGrillImage", "");
            if (addImageFile.Length > 0)
            {
                this._imageAddGrill = Alridex.Utils.Util.BitmapZip(addImageFile);
            }

            string extraImageFile = this._cmsController.GetPropertyValueString("extraGrillImage", "");
            if (extraImageFile.Length > 0)
            {
                this._imageExtraGrill = Alridex.Utils.Util.BitmapZip(extraImageFile);
            }

            string onlyImageFile = this._cmsController.GetPropertyValueString("onlyGrillImage", "");
            if (onlyImageFile.Length > 0)
            {
                this._imageOnlyGrill = Alridex.Utils.Util.BitmapZip(onlyImageFile);
            }

            string lightImageFile = this._cmsController.GetPropertyValueString("lightGrillImage", "");
            if (lightImageFile.Length > 0)
            {
                this._imageLightGrill = Alridex.Utils.Util.BitmapZip(lightImageFile);
            }

            string subImageFile = this._cmsController.GetPropertyValueString("subGrillImage", "");
            if (subImageFile.Length > 0)
            {
                this._imageSubGrill = Alridex.Utils.Util.BitmapZip(subImageFile);
            }

            string plainImageFile = this._cmsController.GetPropertyValueString("plainGrillImage", "");
            if (plainImageFile.Length > 0)
            {
                this._imagePlainGrill = Alridex.Utils.Util.BitmapZip(plainImageFile);
            }

            // All six total labels and panel1 share heldCustomerTotalBackgroundColor, and each
            // row's text and value share one font and one color key so the two halves match.
            this.SubTotalText.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerSubTotalFont", "Arial-BOLD-50"));
            this.SubTotalText.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerSubTotalFontColor", "BLACK"));
            this.SubTotalText.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.SubTotalValue.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerSubTotalFont", "Arial-BOLD-50"));
            this.SubTotalValue.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerSubTotalFontColor", "BLACK"));
            this.SubTotalValue.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.TaxText.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerTaxFont", "Arial-BOLD-50"));
            this.TaxText.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTaxFontColor", "BLACK"));
            this.TaxText.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.TaxValue.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerTaxFont", "Arial-BOLD-50"));
            this.TaxValue.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTaxFontColor", "BLACK"));
            this.TaxValue.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.TotalText.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerTotalFont", "Arial-BOLD-50"));
            this.TotalText.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalFontColor", "BLACK"));
            this.TotalText.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.TotalValue.Font = ConvertToFont(this._cmsController.GetPropertyValueString("heldCustomerTotalFont", "Arial-BOLD-50"));
            this.TotalValue.ForeColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalFontColor", "BLACK"));
            this.TotalValue.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.panel1.BackColor = ConvertToColor(this._cmsController.GetPropertyValueString("heldCustomerTotalBackgroundColor", "RED"));
            this.ItemBox.Items.Clear();
        }

        /// <summary>
        /// ColorTranslator.FromHtml accepts "#RRGGBB" and known color names such as "BLACK" or
        /// "RED"; any value it rejects with an exception becomes Color.Empty.
        /// </summary>
        public System.Drawing.Color ConvertToColor(string fontColor)
        {
            try
            {
                return System.Drawing.ColorTranslator.FromHtml(fontColor);
            }
            catch
            {
                return System.Drawing.Color.Empty;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change how fonts are made; returns null when the Font
        /// constructor throws, for example for a size of 0 or below.
        /// </summary>
        protected virtual System.Drawing.Font GetFont(string fontFamilyName, float emSize, System.Drawing.FontStyle fontStyle)
        {
            try
            {
                return new System.Drawing.Font(fontFamilyName, emSize, fontStyle);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Parses "Family-STYLE-size". For "Arial-BOLD-50" the first dash is at 5, giving "Arial";
        /// the second is at 10, giving style "BOLD" and size 50. The style must be exactly BOLD,
        /// ITALIC or REGULAR, or the result is null, as it is with fewer than two dashes. A family
        /// with its own dash, like "Segoe-UI-BOLD-20", reads style "UI" and returns null.
        /// </summary>
        public System.Drawing.Font ConvertToFont(string fontName)
        {
            System.Drawing.Font font = null;
            int dashPos = fontName.IndexOf("-");
            if (dashPos > -1)
            {
                string fontFamilyName = fontName.Substring(0, dashPos);
                dashPos = dashPos + 1;
                int sizePos = fontName.IndexOf("-", dashPos);
                if (sizePos > -1)
                {
                    float emSize = 8f;
                    // en-US parsing makes "27.75" read the same on any machine culture. When
                    // parsing fails, TryParse sets emSize to 0, replacing the 8, so GetFont
                    // returns null.
                    System.Single.TryParse(fontName.Substring(sizePos + 1), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out emSize);
                    string styleName = fontName.Substring(dashPos, sizePos - dashPos);
                    switch (styleName)
                    {
                    case "BOLD":
                        {
                            font = GetFont(fontFamilyName, emSize, System.Drawing.FontStyle.Bold);
                            break;
                        }

                    case "ITALIC":
                        {
                            font = GetFont(fontFamilyName, emSize, System.Drawing.FontStyle.Italic);
                            break;
                        }

                    case "REGULAR":
                        {
                            font = GetFont(fontFamilyName, emSize, System.Drawing.FontStyle.Regular);
                            break;
                        }
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Copies the first held order's amounts as received, remembers its items and shows the
        /// order panel. A message with no held order hides the panel and drops _lastItems, but
        /// leaves the ListBox rows as they were.
        /// </summary>
        private void OnOrderReceived(Alridex.Utils.CommandMessage msg)
        {
            if (msg.assemblyMonitorIdentifier != null)
            {
                this.Text = msg.assemblyMonitorIdentifier;
            }

            if (msg.OrderHeld != null && msg.OrderHeld.Count > 0)
            {
                // Only entry 0 is used; any further held orders in the list are ignored.
                AlridexMessage message = msg.OrderHeld[0];
                this.SubTotalValue.Text = message.TotalAmount;
                this.TaxValue.Text = message.TotalTax;
                this.TotalValue.Text = message.Total;
                _lastItems = message.Items;
                this.FillOrdemItems();
                this.Focus();
                this.OrderPanel.Visible = true;
            }
            else
            {
                _lastItems = null;
                this.OrderPanel.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the rows from _lastItems, capped at client height divided by ItemHeight: 561 /
        /// 33 gives 17 rows, and later items are dropped. The check comes after Add, so at least
        /// one item is shown even when no full row fits. A null _lastItems leaves the list
        /// unchanged.
        /// </summary>
        private void FillOrdemItems()
        {
            if (_lastItems != null)
            {
                this.ItemBox.Items.Clear();
                var bounds = ItemBox.ClientRectangle;
                int maxItemCount = bounds.Height/ItemBox.ItemHeight;
                foreach (AlridexMessageItem messageItem in _lastItems)
                {
                    if (messageItem.IsGrill)
                    {
                        // Grill rows keep their grill type so ItemBox_DrawItem can choose an icon,
                        // and they show no quantity.
                        this.ItemBox.Items.Add(new OrderListItem(messageItem.Name, messageItem.GrillType, messageItem.Level));
                    }
                    else
                    {
                        // Other rows show "Qty Name" with an empty grill type, so they are always
                        // drawn as indented text.
                        this.ItemBox.Items.Add(new OrderListItem(messageItem.Qty + " " + messageItem.Name, "", messageItem.Level));
                    }
                    
                    if (this.ItemBox.Items.Count >= maxItemCount)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Wired in InitializeComponent; it fires on every size change of panel1, including during
        /// layout.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {
            this.CalcLabelPositions();
        }

        /// <summary>
        /// The designer container is released only on explicit disposal, before the base Form
        /// cleans up.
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
        /// Builds the fixed layout. OrderPanel fills the form and starts hidden; splitContainer1
        /// splits at 510 px, with splitContainer3 on the left (a 72 px header over ItemBox) and
        /// splitContainer2 on the right (a 332 px ImageBox over panel1 with the totals). Splitters
        /// are fixed and 1 px wide. Sizes, fonts, colors and texts set here are replaced at run
        /// time by OnInitReceived and CalcLabelPositions.
        /// </summary>
        private void InitializeComponent()
        {
            this.OrderPanel = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.HeaderText = new System.Windows.Forms.Label();
            this.ItemBox = new System.Windows.Forms.ListBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ImageBox = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.TotalValue = new System.Windows.Forms.Label();
            this.TaxValue = new System.Windows.Forms.Label();
            this.SubTotalValue = new System.Windows.Forms.Label();
            this.TotalText = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.TaxText = new System.Windows.Forms.Label();
            this.SubTotalText = new System.Windows.Forms.Label();
            this.OrderPanel.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageBox)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // OrderPanel
            // 
            this.OrderPanel.Controls.Add(this.splitContainer1);
            this.OrderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OrderPanel.Location = new System.Drawing.Point(0, 0);
            this.OrderPanel.Name = "OrderPanel";
            this.OrderPanel.Size = new System.Drawing.Size(818, 665);
            this.OrderPanel.TabIndex = 0;
            this.OrderPanel.Visible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(818, 665);
            this.splitContainer1.SplitterDistance = 510;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.HeaderText);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.ItemBox);
            this.splitContainer3.Size = new System.Drawing.Size(510, 665);
            this.splitContainer3.SplitterDistance = 72;
            this.splitContainer3.SplitterWidth = 1;
            this.splitContainer3.TabIndex = 8;
            this.splitContainer3.TabStop = false;
            // 
            // HeaderText
            // 
            this.HeaderText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(12)))), ((int)(((byte)(12)))));
            this.HeaderText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HeaderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeaderText.Location = new System.Drawing.Point(0, 0);
            this.HeaderText.Name = "HeaderText";
            this.HeaderText.Size = new System.Drawing.Size(510, 72);
            this.HeaderText.TabIndex = 8;
            this.HeaderText.Text = "Your Order ...";
            this.HeaderText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ItemBox
            // 
            this.ItemBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ItemBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ItemBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ItemBox.FormattingEnabled = true;
            this.ItemBox.ItemHeight = 33;
            this.ItemBox.Location = new System.Drawing.Point(0, 0);
            this.ItemBox.Name = "ItemBox";
            this.ItemBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.ItemBox.Size = new System.Drawing.Size(510, 561);
            this.ItemBox.TabIndex = 9;
            this.ItemBox.TabStop = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.ImageBox);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer2.Size = new System.Drawing.Size(307, 665);
            this.splitContainer2.SplitterDistance = 332;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 10;
            this.splitContainer2.TabStop = false;
            // 
            // ImageBox
            // 
            this.ImageBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(12)))), ((int)(((byte)(12)))));
            this.ImageBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageBox.Location = new System.Drawing.Point(0, 0);
            this.ImageBox.Name = "ImageBox";
            this.ImageBox.Size = new System.Drawing.Size(307, 332);
            this.ImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ImageBox.TabIndex = 1;
            this.ImageBox.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.TotalValue);
            this.panel1.Controls.Add(this.TaxValue);
            this.panel1.Controls.Add(this.SubTotalValue);
            this.panel1.Controls.Add(this.TotalText);
            this.panel1.Controls.Add(this.pictureBox5);
            this.panel1.Controls.Add(this.TaxText);
            this.panel1.Controls.Add(this.SubTotalText);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(307, 332);
            this.panel1.TabIndex = 0;
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // TotalValue
            // 
            this.TotalValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.TotalValue.BackColor = System.Drawing.Color.White;
            this.TotalValue.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalValue.Location = new System.Drawing.Point(172, 229);
            this.TotalValue.Name = "TotalValue";
            this.TotalValue.Size = new System.Drawing.Size(131, 78);
            this.TotalValue.TabIndex = 14;
            this.TotalValue.Text = "0,00";
            // 
            // TaxValue
            // 
            this.TaxValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.TaxValue.BackColor = System.Drawing.Color.White;
            this.TaxValue.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaxValue.Location = new System.Drawing.Point(172, 136);
            this.TaxValue.Name = "TaxValue";
            this.TaxValue.Size = new System.Drawing.Size(131, 78);
            this.TaxValue.TabIndex = 13;
            this.TaxValue.Text = "0,00";
            // 
            // SubTotalValue
            // 
            this.SubTotalValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SubTotalValue.BackColor = System.Drawing.Color.White;
            this.SubTotalValue.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SubTotalValue.Location = new System.Drawing.Point(172, 54);
            this.SubTotalValue.Name = "SubTotalValue";
            this.SubTotalValue.Size = new System.Drawing.Size(131, 78);
            this.SubTotalValue.TabIndex = 12;
            this.SubTotalValue.Text = "0,00";
            this.SubTotalValue.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // TotalText
            // 
            this.TotalText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.TotalText.BackColor = System.Drawing.Color.White;
            this.TotalText.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalText.Location = new System.Drawing.Point(3, 229);
            this.TotalText.Name = "TotalText";
            this.TotalText.Size = new System.Drawing.Size(251, 78);
            this.TotalText.TabIndex = 11;
            this.TotalText.Text = "TOTAL";
            this.TotalText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.None)));
            this.pictureBox5.BackColor = System.Drawing.Color.Black;
            this.pictureBox5.Location = new System.Drawing.Point(23, 219);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(244, 3);
            this.pictureBox5.TabIndex = 10;
            this.pictureBox5.TabStop = false;
            // 
            // TaxText
            // 
            this.TaxText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.TaxText.BackColor = System.Drawing.Color.White;
            this.TaxText.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaxText.Location = new System.Drawing.Point(3, 136);
            this.TaxText.Name = "TaxText";
            this.TaxText.Size = new System.Drawing.Size(147, 78);
            this.TaxText.TabIndex = 8;
            this.TaxText.Text = "Tax";
            this.TaxText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SubTotalText
            // 
            this.SubTotalText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.SubTotalText.BackColor = System.Drawing.Color.White;
            this.SubTotalText.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SubTotalText.Location = new System.Drawing.Point(3, 54);
            this.SubTotalText.Name = "SubTotalText";
            this.SubTotalText.Size = new System.Drawing.Size(341, 78);
            this.SubTotalText.TabIndex = 4;
            this.SubTotalText.Text = "Sub-Total";
            this.SubTotalText.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // AlridexView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(818, 665);
            this.Controls.Add(this.OrderPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AlridexView";
            this.Text = "AlridexView";
            this.OrderPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageBox)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One list row: display text, grill type (empty when none) and a Level string that
        /// ItemBox_DrawItem turns into an indent.
        /// </summary>
        public class OrderListItem
        {
            private string _myText;
            private string _myGrillType;
            private string _myLevel;
            public string Text
            {
                get
                {
                    return this._myText;
                }

                set
                {
                    this._myText = value;
                }
            }

            public string GrillType
            {
                get
                {
                    return this._myGrillType;
                }

                set
                {
                    this._myGrillType = value;
                }
            }

            public string Level
            {
                get
                {
                    return this._myLevel;
                }

                set
                {
                    this._myLevel = value;
                }
            }

            public OrderListItem(string text, string grill, string level)
            {
                this._myText = text;
                this._myGrillType = grill;
                this._myLevel = level;
            }

            /// <summary>
            /// Defaults to no grill type and level "0", so the row draws as unindented text.
            /// </summary>
            public OrderListItem(string text) : this(text, "", "0")
            {
                ;
            }

            public OrderListItem() : this("")
            {
                ;
            }

            /// <summary>
            /// Used as the row text by the fallback drawing in ItemBox_DrawItem's catch block.
            /// </summary>
            public override string ToString()
            {
                return this._myText;
            }
        }
    }
}
