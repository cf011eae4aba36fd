/*
 * Supplies a design-time drop-down and a thumbnail preview for integer image-index properties.
 * PaintValue and EditValue find the ImageList the same way: by the exact type of the edited object
 * for four known types, otherwise through a property named FooterHintImageList. EditValue builds
 * an owner-drawn ListBox in which row 0 stands for -1 and row n + 1 stands for image n. It shows
 * the list through the editor service and returns the chosen row minus one. The three fields carry
 * the list box, the editor service and the image list from EditValue to the list box event
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Provides the ImageIndex Style editor for the ImageList controls
    /// </summary>
    public class ImageIndexUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Built anew by each EditValue call, after the previous instance is disposed. Its items
        /// are ints: -1 first, then 0 to Images.Count - 1.
        /// </summary>
        ListBox LstImageList = null;
        /// <summary>
        /// Taken from the provider in EditValue. The selection handler uses it to close the
        /// drop-down, so it must be set before the list is shown.
        /// </summary>
        IWindowsFormsEditorService MyEditorService;
        /// <summary>
        /// Set by EditValue and read by LstImageList_DrawItem to draw each thumbnail. Rows after
        /// row 0 are added only when this is non-null, so the draw handler never reaches it while
        /// it is null.
        /// </summary>
        ImageList MyImageList = null;

        /// <summary>
        /// Returns the Edit Style
        /// </summary>
        /// <param name="context">PropertyDesriptor Context</param>
        /// <returns>DropDown</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // DropDown makes the property grid show an arrow button that calls EditValue.
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Checks whether the control supports painting the Value
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns></returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call PaintValue to draw a small preview of the current
            // image beside the value.
            return true;
        }

        /// <summary>
        /// Re-Paints the Value
        /// </summary>
        /// <param name="pe"></param>
        public override void PaintValue(PaintValueEventArgs pe)
        {
            // Without a context there is no instance to look up an image list on, so nothing is
            // drawn.
            if (pe.Context == null)
                return;

            ImageList PImageList = null;
                
            // GetType() equality matches only these exact types. A subclass of any of them falls
            // through to the FooterHintImageList lookup.
            if (pe.Context.Instance.GetType() == typeof(BackgroundImageStyle))
            {
                PImageList = ((BackgroundImageStyle)pe.Context.Instance).ImageList;
            }
            else if (pe.Context.Instance.GetType() == typeof(ForegroundImageStyle))
            {
                PImageList = ((ForegroundImageStyle)pe.Context.Instance).ImageList;
            }
            else if (pe.Context.Instance.GetType() == typeof(SignImageStyle))
            {
                PImageList = ((SignImageStyle)pe.Context.Instance).ImageList;
            }
            else if (pe.Context.Instance.GetType() == typeof(ELListBoxItem))
            {
                // An ELListBoxItem uses the ImageList of its POwner.
                PImageList = ((ELListBoxItem)pe.Context.Instance).POwner.ImageList;
            }
            else
            {
                // Any other instance is searched by name for a FooterHintImageList property. If
                // there is none, PImageList stays null and nothing is painted.
                PropertyDescriptor pro = TypeDescriptor.GetProperties(pe.Context.Instance)["FooterHintImageList"];
                if (pro != null)
                {
                    PImageList = (ImageList)pro.GetValue(pe.Context.Instance);
                }
            }

            if (PImageList != null)
            {
                // The edited property value is unboxed as an int.
                int ImageIndex = (int)pe.Value;

                // Only an index inside the list is drawn, so -1 paints an empty preview. For a
                // list of 3 images, values 0 to 2 draw and 3 does not.
                if (ImageIndex > -1 && ImageIndex < PImageList.Images.Count)
                {
                    // The image is stretched to fill the preview rectangle that the grid supplies.
                    pe.Graphics.DrawImage(PImageList.Images[ImageIndex], pe.Bounds);
                }
            }
        }

        /// <summary>
        /// The Editor which displays the Drop down Box for the selection of the ImageIndex with an ImageList set
        /// </summary>
        /// <param name="context">Default Context</param>
        /// <param name="provider">The Serivce Provider</param>
        /// <param name="value">The Current Value</param>
        /// <returns>The ImageList as Selected by User</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no context, the value is passed unchanged to the base editor.
            if (context != null)
            {
                MyEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Each opening builds a fresh list, and the previous one is disposed before it is
                // replaced.
                if (LstImageList != null)
                    LstImageList.Dispose();
                LstImageList = new ListBox();
                LstImageList.BorderStyle = System.Windows.Forms.BorderStyle.None;
                LstImageList.SelectedIndexChanged += new EventHandler(LstImageList_SelectedIndexChanged);
                LstImageList.MeasureItem += new MeasureItemEventHandler(LstImageList_MeasureItem);
                LstImageList.DrawItem += new DrawItemEventHandler(LstImageList_DrawItem);
                LstImageList.BorderStyle = System.Windows.Forms.BorderStyle.None;

                // OwnerDrawVariable is what makes the list raise MeasureItem, so each row gets the
                // height set in LstImageList_MeasureItem.
                LstImageList.DrawMode = DrawMode.OwnerDrawVariable;
                LstImageList.Items.Clear();
                // Row 0 holds -1 and is drawn as (none), which shifts every image row down by one.
                LstImageList.Items.Add(-1);
                
                // A current value of -1 preselects the (none) row.
                if ((int)value == -1)
                {
                    LstImageList.SelectedIndex = 0;
                }

                // Uses the same lookup as PaintValue, but keeps the result in MyImageList so the
                // draw handler can use it.
                if (context.Instance.GetType() == typeof(BackgroundImageStyle))
                {
                    MyImageList = ((BackgroundImageStyle)context.Instance).ImageList;
                }
                else if (context.Instance.GetType() == typeof(ForegroundImageStyle))
                {
                    MyImageList = ((ForegroundImageStyle)context.Instance).ImageList;
                }
                else if (context.Instance.GetType() == typeof(SignImageStyle))
                {
                    MyImageList = ((SignImageStyle)context.Instance).ImageList;
                }
                else if (context.Instance.GetType() == typeof(ELListBoxItem))
                {
                    MyImageList = ((ELListBoxItem)context.Instance).POwner.ImageList;
                }
                else
                {
                    PropertyDescriptor pro = TypeDescriptor.GetProperties(context.Instance)["FooterHintImageList"];
                    if (pro != null)
                    {
                        MyImageList = (ImageList)pro.GetValue(context.Instance);
                    }
                }
                
                if (MyImageList != null)
                {
                    // Adds one row per image, so row I + 1 holds index I.
                    for (int I = 0; I < MyImageList.Images.Count; I++)
                    {
                        LstImageList.Items.Add(I);

                        // Preselects the row of the current value. For example, value 2 selects
                        // row 3.
                        if ((int)value == I)
                        {
                            LstImageList.SelectedIndex = I + 1;
                        }
                    }
                }

                // DropDownControl blocks until the drop-down closes, either from the selection
                // handler or when the user clicks away.
                MyEditorService.DropDownControl(LstImageList);
                // Converts the chosen row back to an index: row 0 gives -1 and row 3 gives 2.
                return base.EditValue(context, provider, LstImageList.SelectedIndex - 1);
            }
            return base.EditValue(context, provider, value);
        }
        
        private void LstImageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex while EditValue fills the list also raises this event. The
            // Visible check stops those programmatic selections from closing the drop-down before
            // it is shown, so only a pick made while the list is open closes it.
            if (LstImageList.SelectedIndex > -1 && LstImageList.Visible == true)
            {
                MyEditorService.CloseDropDown();
            }
        }

        private void LstImageList_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Every row gets the font height plus 4 pixels. The thumbnail square in DrawItem is
            // sized from this height.
            e.ItemHeight = LstImageList.Font.Height + 4;
        }

        private void LstImageList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Ignores indexes outside the item list, such as -1.
            if (e.Index < 0 || e.Index > LstImageList.Items.Count - 1)
                return;

            e.DrawBackground(); 
            
            Pen Pencil;
            // Selected rows are drawn on the highlight background, so their text switches to the
            // window color.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                Pencil = new Pen(SystemColors.Window, 1);
            }
            else
            {
                Pencil = new Pen(SystemColors.WindowText, 1);
            }
            
            StringFormat Sft = new StringFormat();
            Sft.Alignment = StringAlignment.Near;
            Sft.LineAlignment = StringAlignment.Center;

            // Draws a square frame of side Height - 3, inset one pixel at the row's left. The
            // thumbnail sits inside it.
            e.Graphics.DrawRectangle(SystemPens.WindowText, e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 3, e.Bounds.Height - 3);

            // Row 0 is the -1 entry, so it gets a (none) caption and no image.
            if (e.Index == 0)
            {
                e.Graphics.DrawString("(none)", LstImageList.Font, Pencil.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), Sft);
            }
            else
            {
                // Row n shows image n - 1, scaled from its full source size to a square of side
                // Height - 4, inset two pixels. A 17-pixel row gives a 13 by 13 thumbnail.
                e.Graphics.DrawImage(MyImageList.Images[e.Index - 1],
                    new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Height - 4, e.Bounds.Height - 4),
                    new Rectangle(0, 0, MyImageList.Images[e.Index - 1].Width, MyImageList.Images[e.Index - 1].Height), 
                    GraphicsUnit.Pixel);

                // The caption is the image index. It starts one row-height from the left so it
                // clears the square.
                e.Graphics.DrawString(Convert.ToString(e.Index - 1), LstImageList.Font, Pencil.Brush, new Rectangle(e.Bounds.Left + e.Bounds.Height, e.Bounds.Top + 1, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), Sft);
            }
            
            // The pen and string format are created for each row and released here.
            Pencil.Dispose();
            Sft.Dispose();
        }

        
    }
}
