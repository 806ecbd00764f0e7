/*
 * Applies translated text, tooltips and images from the shared LocalizationResourceManager
 * resources to Windows Forms controls. RenderControls is the entry point: it walks a control's
 * children, recursing through IterateControls, hands tab pages, list view columns and context
 * menus to their own helpers, and passes supported control types to setLocalizationValue. Lookups
 * go through GetLocalizationString, which upper-cases the key, and GetLocalizationObject, which
 * does not; a missing value leaves the existing text in place. The root control's Tag records the
 * language last applied, so repeated calls skip the child walk until the user's chosen language
 * changes. GetLocalizedMessage falls back to the public fields of MKeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

using IDComponent;
using IDComponent.AppResource;
using IDComponent.Localization;
using System.Drawing;

namespace UserControls.Utility
{
    //This class captures all the localization requirements.
    //It provides the final text that is to be used based
    //on the user's chosen language
    public class LocalizationUtility
    {

        /// <summary>
        /// A control is localized only if its exact type or its immediate base type is in this
        /// list, so a class derived from a class derived from Label is skipped.
        /// </summary>
        private static List<Type> lstLocalizationSupportedTypes = new List<Type>(){
                typeof(UserControl), 
                typeof (Label),
                typeof(LinkLabel),typeof(Button), typeof(PictureBox), typeof(ToolStripMenuItem), typeof(CheckBox),
                typeof(RadioButton)};

        /// <summary>
        /// Each ToolStripMenuItem's text comes from its Name and its tooltip from the key held in
        /// its Tag, while ToolStripControlHost items only get a tooltip. Text is replaced only when
        /// a non-empty translation exists, but the tooltip is assigned whatever the lookup returns.
        /// </summary>
        public static void RenderContextMenuControls(ContextMenuStrip control)
        {
            string sText = string.Empty;
            ToolStripMenuItem toolStripMenuItem;
            ToolStripControlHost toolStripControlHost;
            foreach (var item in control.Items)
            {
                //Localize the Tool Tip & Context menu texts
                if (item is ToolStripMenuItem)
                {
                    toolStripMenuItem = (ToolStripMenuItem)item;
                    if (toolStripMenuItem.DropDownItems.Count > 0)
                    {
                        // Sub-items are handled before the item itself; RenderToolStripMenuItems
                        // goes only one level down, so deeper menus keep their text.
                        RenderToolStripMenuItems(toolStripMenuItem);
                    }
                    sText = GetLocalizationString(toolStripMenuItem.Name);
                    if (!string.IsNullOrEmpty(sText))
                    {
                        toolStripMenuItem.Text = sText;
                    }
                    if (toolStripMenuItem.Tag != null && !string.IsNullOrEmpty(toolStripMenuItem.Tag.ToString()))
                    {
                        toolStripMenuItem.ToolTipText = GetLocalizationString(toolStripMenuItem.Tag.ToString());
                    }

                }
                if (item is ToolStripControlHost)
                {
                    toolStripControlHost = item as ToolStripControlHost;
                    if (toolStripControlHost.Tag != null && !string.IsNullOrEmpty(toolStripControlHost.Tag.ToString()))
                    {
                        toolStripControlHost.ToolTipText = GetLocalizationString(toolStripControlHost.Tag.ToString());
                    }
                }
            }
        }

        private static void RenderToolStripMenuItems(ToolStripMenuItem control)
        {
            string sText = string.Empty;
            foreach (ToolStripItem toolText in control.DropDownItems)
            {
                //Localize the Tool Tip & Context menu texts
                if (toolText is ToolStripMenuItem)
                {
                    sText = GetLocalizationString(toolText.Name);
                    if (!string.IsNullOrEmpty(sText))
                    {
                        toolText.Text = sText;
                    }

                }
                // A tooltip is set on any drop-down item with a Tag, including items that are not
                // menu items, while text is changed only on menu items.
                if (toolText.Tag != null && !string.IsNullOrEmpty(toolText.Tag.ToString()))
                {
                    toolText.ToolTipText = GetLocalizationString(toolText.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Each tab page caption is looked up by the page's Name and kept as it is when no
        /// translation is found.
        /// </summary>
        private static void RenderTabPages(TabControl control)
        {
            string tabText;
            foreach (TabPage item in control.TabPages)
            {
                tabText = GetLocalizationString(item.Name);

                if (!string.IsNullOrEmpty(tabText))
                {
                    item.Text = tabText;
                }
            }
        }

        // This function is to Strip the extra new line chars which have been transmitted by .resx to GetString()
        public static String StripExtraNewLineChars(String line)
        {
            if (line == null)
            {
                return line;
            }
            // Resource text can hold the literal two-character sequences backslash-r and
            // backslash-n, which become real carriage returns and line feeds; a null value, as
            // returned for a missing key, passes through unchanged.
            return line.Replace("\\r", "\r").Replace("\\n", "\n");
        }

        //Parse and set the appropriate values on controls
        public static void RenderControls(Control frmName)
        {
            // The root's context menu is localized on every call, regardless of the language check
            // below.
            if (frmName.ContextMenuStrip != null)
            {
                RenderContextMenuControls(frmName.ContextMenuStrip);
            }

            // The root's Tag holds the language applied on the previous pass; the walk runs when
            // the Tag is unset or differs from the current choice, and the Tag is updated
            // afterwards so a repeat call with the same language does nothing further.
            if (frmName.Tag == null || (frmName.Tag != null && frmName.Tag.ToString() != LocalizationResourceManager.Instance.UserChosenLanguage))
            {
                foreach (Control control in frmName.Controls)
                {
                    if (control.ContextMenuStrip != null)
                    {
                        RenderContextMenuControls(control.ContextMenuStrip);
                    }
                    if (control is TabControl)
                    {
                        RenderTabPages((TabControl)control);
                    }
                    // A direct child that has children of its own is only descended into;
                    // setLocalizationValue is not called on that child itself, unlike in
                    // IterateControls.
                    if (control.HasChildren)
                    {
                        IterateControls(control);
                    }
                    else
                    {
                        if (lstLocalizationSupportedTypes.Any(item => item == control.GetType()
                            || item == control.GetType().BaseType))
                        {
                            setLocalizationValue(control);
                        }
                    }
                }
                frmName.Tag = LocalizationResourceManager.Instance.UserChosenLanguage;
            }
        }

        /// <summary>
        /// Each nested control is localized and then descended into, with no Tag check, so nested
        /// controls are rendered again on every pass that reaches them.
        /// </summary>
        private static void IterateControls(Control parentControl)
        {
            foreach (Control control in parentControl.Controls)
            {
                // List view column headers are translated using each column's Name as the key.
                if (control is ListView)
                {
                    ListView lv = (ListView)control;
                    foreach (ColumnHeader column in lv.Columns)
                    {
                        string text = LocalizationUtility.GetLocalizationString(column.Name);
                        if (!string.IsNullOrEmpty(text))
                        {
                            column.Text = text;
                        }
                    }
                }
                if (control.ContextMenuStrip != null)
                {
                    RenderContextMenuControls(control.ContextMenuStrip);
                }

                if (control is TabControl)
                {
                    RenderTabPages((TabControl)control);
                }
                if (lstLocalizationSupportedTypes.Any(item => item == control.GetType()
                                || item == control.GetType().BaseType))
                {
                    setLocalizationValue(control);
                }
                if (control.HasChildren)
                {
                    IterateControls(control);
                }
            }
        }

        //Function to set Text for all controls
        private static void setLocalizationValue(Control control)
        {
            // Any exception while applying a value is discarded, leaving that control unchanged
            // and letting the walk go on to the next control.
            try
            {
                // Buttons tagged img (after trimming) get an image stored under the button's Name,
                // whereas picture boxes use their Tag as the image key.
                if (control is System.Windows.Forms.Button && control.Tag != null && control.Tag.ToString().Trim() == "img")
                {
                    Image img = (Image)GetLocalizationObject(control.Name);
                    if (img != null)
                    {
                        ((Button)control).Image = img;
                    }

                }
                else if (control is PictureBox && control.Tag != null
                    && !string.IsNullOrEmpty(control.Tag.ToString()))
                {
                    Image img = (Image)GetLocalizationObject(control.Tag.ToString());
                    if (img != null)
                    {
                        ((PictureBox)control).Image = img;
                    }
                }
                else if (control is TabControlEx)
                {
                    Image img = (Image)GetLocalizationObject(control.Name);
                    if (img != null)
                    {
                        ((PictureBox)(object)control).Image = img;
                    }
                }
                else if (control is CustomButton)
                {
                    // For a CustomButton named btnSave the lookups use BTNSAVE for the text and
                    // TT_BTNSAVE for the tooltip, because GetLocalizationString upper-cases keys.
                    CustomButton superButton = control as CustomButton;
                    string text = GetLocalizationString(control.Name);
                    if (!string.IsNullOrEmpty(text))
                    {
                        control.Text = text;
                    }
                    if (superButton.HasToolTip)
                    {
                        text = GetLocalizationString("TT_" + control.Name);
                        if (!string.IsNullOrEmpty(text))
                        {
                            superButton.ToolTipText = text;
                        }
                    }
                }
                else
                {
                    string text = GetLocalizationString(control.Name);
                    if (!string.IsNullOrEmpty(text))
                    {
                        control.Text = text;
                    }
                }
                // Invalidate asks for a repaint so the new text or image shows at once.
                control.Invalidate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The key is used exactly as given, not upper-cased; a missing key or any failed lookup
        /// returns null.
        /// </summary>
        public static object GetLocalizationObject(string resourceKey)
        {
            object localizedObject = null;
            try
            {
                localizedObject = LocalizationResourceManager.Instance.resourceManager.GetObject(resourceKey);
            }
            catch
            {
            }
            return localizedObject;
        }

        /// <summary>
        /// Get Localization Message
        /// </summary>
        public static string GetLocalizationString(string resourceKey)
        {
            // A null or empty key skips the lookup and returns an empty string, while a key with
            // no resource yields null from GetString, so callers test the result with
            // IsNullOrEmpty.
            string sReturn = string.Empty;
            try
            {
                // Since Control name can be different case, make it to Uppercase for
                // extracting the corresponding Resource value 
                if (!string.IsNullOrEmpty(resourceKey))
                {
                    sReturn = LocalizationResourceManager.Instance.resourceManager.GetString(resourceKey.ToUpper());
                }
                
                sReturn = LocalizationUtility.StripExtraNewLineChars(sReturn);
            }
            catch (MissingManifestResourceException)
            {
            }
            return sReturn;
        }

        /// <summary>
        /// Maps each public MKeys field whose name starts with MSG_LOG_ to its value as text,
        /// reading each field with no instance.
        /// </summary>
        public static Dictionary<string, string> GetLogSummaryKeys()
        {
            Type myType = typeof(MKeys);
            FieldInfo[] fields = myType.GetFields();
            var myResources = fields.Where(item => item.Name.StartsWith("MSG_LOG_")).ToDictionary(key => key.Name, value => value.GetValue(null).ToString());
            return myResources;
        }

        public static string GetLocalizedMessage(string resourceKey)
        {
            // Returns the resource text for the upper-cased key when it is non-empty; otherwise
            // returns the value of the MKeys field whose name matches the key exactly, case
            // included, or null when no field matches.
            string sReturn = null;
            try
            {
                //First look for value in resx if not found then pick up from MKeys
                // Since Control name can be different case, make it to Uppercase for
                // extracting the corresponding Resource value 
                try
                {
                    if (!string.IsNullOrEmpty(resourceKey))
                    {
                        sReturn = LocalizationResourceManager.Instance.resourceManager.GetString(resourceKey.ToUpper());
                    }

                    sReturn = LocalizationUtility.StripExtraNewLineChars(sReturn);
                }
                catch (MissingManifestResourceException)
                {
                }
                if (string.IsNullOrEmpty(sReturn))
                {
                    Type myType = typeof(MKeys);
                    FieldInfo[] fields = myType.GetFields();
                    sReturn = (from fi in fields.Cast<FieldInfo>()
                               where fi.Name == resourceKey
                               select fi.GetValue(null).ToString()).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                // An exception not handled by the inner block yields an empty string, unlike the
                // null returned when nothing matches.
                sReturn = string.Empty;
            }
            return sReturn;
        }
    }
}
