/*
 * Builds the form's menus and toolbar at run time from XML strings kept in the project resources,
 * and adds Help and About entries to the window's system menu. Each builder parses its XML and
 * creates one item per named node. It records each item in a map keyed by name and wires a Click
 * handler by looking up a non-public instance method of the form by name. Nested nodes go through
 * the recursive CreateChildMenuItmes, which shares the caller's map, so a name seen before reuses
 * the same item. Shortcut keys from every menu go into one shared map, where the first item to
 * claim a key keeps it. Main menu and toolbar layouts come from a MainMenuMapping section that is
 * read after the item definitions, so those definitions must already be built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Drawing;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region --- Help Related ---
        /// <summary>
        /// Get the help Id of the dialog.
        /// </summary>
        /// <param name="dialogVariableName">The variable value of the dialog</param>
        /// <returns>If find, return the ID, else return an empty string</returns>
        private string GetHelpID(string dialogVariableName)
        {
            // The help file only has to exist; the ID itself is read from the embedded
            // HelpIDMapping resource, not from the file. A null or empty name returns early,
            // because "//" alone is not a valid XPath query.
            if (!File.Exists(m_helpFilePath) || String.IsNullOrEmpty(dialogVariableName))
            {
                return String.Empty;
            }
            
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(Properties.Resource.HelpIDMapping);
                // "//" plus the name selects the first element with that tag anywhere in the
                // mapping. For example, a name "dlgX" matches <dlgX>120</dlgX> and yields "120". A
                // name with characters that XPath rejects throws, and the catch below turns that
                // into an empty result.
                XmlNode nodeHelpID = xmlDoc.SelectSingleNode("//" + dialogVariableName);
                if ((nodeHelpID != null) && !String.IsNullOrEmpty(nodeHelpID.InnerText))
                {
                    return nodeHelpID.InnerText;
                }
            }
            catch (Exception)
            {
            }
            // Reached when no element matches, its text is empty, or loading or querying failed.
            return String.Empty;
        }

        #endregion 

        #region --- Create MenuItems ---
        
        /// <summary>
        /// Turns each child of xmlNode into a menu item or separator and returns them in document
        /// order, recursing into grandchildren. The map is shared with the caller and every
        /// recursion level, so a name becomes a single ToolStripMenuItem across the whole tree.
        /// </summary>
        private List<ToolStripItem> CreateChildMenuItmes(XmlNode xmlNode, ref Dictionary<string, ToolStripMenuItem> mapMenuItems)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            // Holds the name of the handler method to bind, not a key string.
            string shortcutKeyString = "";
            MethodInfo methodInfo ;
            string menuItemName = string.Empty;
            ToolStripMenuItem menuItem = null;
         
            foreach (XmlNode node in xmlNode.ChildNodes)
            {

                // Every child node must carry the name attribute; its value is the key into the
                // shared map.
                menuItemName = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                if (!mapMenuItems.ContainsKey(menuItemName))
                {
                    // The empty-name test runs only for names not yet in the map, and an empty
                    // name is never added to it, so each empty-named node yields a fresh
                    // separator.
                    if (String.IsNullOrEmpty(menuItemName))
                    {
                        items.Add(new ToolStripSeparator());
                        continue;
                    }
                    menuItem = new ToolStripMenuItem();
                    Type menuItemType = menuItem.GetType();
                    menuItem.Name = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                    menuItem.Image = GetImageFromResource(menuItem.Name);
                    // The item is registered before its handler is wired, so it stays in the map
                    // even if the handler step below skips the node.
                    mapMenuItems.Add(node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value, menuItem);

                    if (node.Attributes["Text"] != null && !String.IsNullOrEmpty(node.Attributes["Text"].Value))
                    {
                        menuItem.Text = node.Attributes["Text"].Value;
                    }
                    if (node.Attributes["ShortcutKey"] != null && !String.IsNullOrEmpty(node.Attributes["ShortcutKey"].Value))
                    {
                        menuItem.ShowShortcutKeys = true;
                        Keys shortcutKeys = SharedGlobals.GetShortcutKey(node.Attributes["ShortcutKey"].Value);
                        menuItem.ShortcutKeys = shortcutKeys;
                        // The first item to claim a key combination keeps it in
                        // m_mapMenuShortcutKeys. A later item with the same keys still shows them,
                        // but the map keeps the earlier name.
                        if (!m_mapMenuShortcutKeys.ContainsKey(shortcutKeys))
                        {
                            m_mapMenuShortcutKeys.Add(shortcutKeys, menuItem.Name);
                        }
                    }

                    try
                    {
                        //add default click event 
                        if (node.Attributes["OnClick"] == null || String.IsNullOrEmpty(node.Attributes["OnClick"].Value))
                        {
                            // Nodes without an OnClick attribute share the default handler, which
                            // has to tell items apart itself.
                            shortcutKeyString = "menuItem_Click";
                        }
                        else
                        {
                            shortcutKeyString = node.Attributes["OnClick"].Value;
                        }
                        methodInfo = null;
                        // The lookup ignores case and covers only non-public instance methods of
                        // the form's runtime type, so a public method of that name is not found.
                        methodInfo = this.GetType().GetMethod(shortcutKeyString, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                        if (null == methodInfo)
                        {
                            // This skips the rest of the node: the new item stays in the map but
                            // is not added to this list, and its children are not built. A later
                            // node with the same name would then place it, without a handler.
                            continue;
                        }

                        //Get events from the event types of the member
                        foreach (EventInfo eventinfo in menuItemType.GetEvents())
                        {
                              if (eventinfo.Name == "Click")
                              {
                                  // The delegate is bound by method name. A failure here, such as
                                  // a signature that does not match the event, is swallowed by the
                                  // catch below. The item is then still added, just without a
                                  // Click handler.
                                  Delegate handler = Delegate.CreateDelegate(eventinfo.EventHandlerType, this, shortcutKeyString);
                                  //Use the AddEventHandler method to attach the handler to the event.
                                  eventinfo.AddEventHandler(menuItem, handler);
                               }
                            
                        }
                    }
                    catch (Exception) { }
                }

                // Gets either the item just created or the one made for an earlier node with the
                // same name, so the same instance is placed again.
                menuItem = mapMenuItems[menuItemName];

                items.Add(menuItem);

                if (node.HasChildNodes)
                {
                    // Children of a reused item are appended to its existing drop-down, resolved
                    // against the same shared map.
                    menuItem.DropDownItems.AddRange(CreateChildMenuItmes(node, ref mapMenuItems).ToArray());
                }
            }

            return items;
        }

        /// <summary>
        /// Fills m_mapContextMenuItems from the ContextMenuItems resource, including nested items.
        /// It does not attach them to any strip itself. An exception anywhere ends the build
        /// silently, leaving the items added so far.
        /// </summary>
        private void CreateContextMenuItems()
        {

            try
            {
                string menuItems = Properties.Resource.ContextMenuItems;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(menuItems);
                // Only the direct children of the first MenuItems element are top-level context
                // items.
                var menuitemNodes = xmlDoc.SelectSingleNode("//MenuItems");
                System.Xml.XmlNodeList nodelist = menuitemNodes.ChildNodes;

                //add menu items to context menu
                m_mapContextMenuItems.Clear();
                string shortcutKeyString = "";
                MethodInfo methodInfo ;
                ToolStripMenuItem menuItem;
                foreach (XmlNode node in nodelist)
                {
                    // Top-level nodes without a name are skipped, so separators only appear among
                    // nested children.
                    if (node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME] != null && !String.IsNullOrEmpty(node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value))
                    {
                        menuItem = new ToolStripMenuItem();
                        Type menuItemType = menuItem.GetType();
                        // The Text attribute is required at this level. If it is missing, the
                        // outer catch aborts every remaining item.
                        menuItem.Text = node.Attributes["Text"].Value;
                        menuItem.Name = node.Attributes[XMLNODE_CONFIG_PROJECTNAME].Value;
                        menuItem.Image = GetImageFromResource(menuItem.Name);
                        // Dictionary.Add throws on a duplicate name, which also ends the whole
                        // build through the outer catch.
                        m_mapContextMenuItems.Add(node.Attributes[XMLNODE_CONFIG_PROJECTNAME].Value, menuItem);

                        if (node.Attributes["Type"] != null && !String.IsNullOrEmpty(node.Attributes["Type"].Value))
                        {
                            shortcutKeyString = node.Attributes["Type"].Value;
                            switch (shortcutKeyString)
                            {
                                case "CheckBox":
                                    // A "CheckBox" item toggles its Checked state on each click;
                                    // any other Type value is ignored.
                                    menuItem.CheckOnClick = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                        
                        if (node.HasChildNodes)
                        {                          
                            // Children are built before the handler lookup, so they exist even
                            // when the continue below skips the Click wiring.
                            menuItem.DropDownItems.AddRange(CreateChildMenuItmes(node, ref m_mapContextMenuItems).ToArray());
                        }

                        try
                        {
                            //add default click event 
                            if (node.Attributes["OnClick"] == null || String.IsNullOrEmpty(node.Attributes["OnClick"].Value))
                            {
                                shortcutKeyString = "menuItem_Click";
                            }
                            else
                            {
                                shortcutKeyString = node.Attributes["OnClick"].Value;
                            }
                            methodInfo = null;
                            methodInfo = this.GetType().GetMethod(shortcutKeyString, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                            if (null == methodInfo)
                            {
                                // At this level the continue only moves on to the next top-level
                                // node; the item and its children are already in the map.
                                continue;
                            }

                            //Get events from the event types of the member
                            foreach (EventInfo eventinfo in menuItemType.GetEvents())
                            {
                                if (eventinfo.Name == "Click")
                                {
                                    Delegate handler = Delegate.CreateDelegate(eventinfo.EventHandlerType, this, shortcutKeyString);
                                    //Use the AddEventHandler method to attach the handler to the event.
                                    eventinfo.AddEventHandler(menuItem, handler);
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            
            catch (Exception ) { }
        }

        /// <summary>
        /// Makes two passes over the MainMenuItems resource. First it builds every defined MenuItem
        /// into m_mapMainMenuItems, with images, shortcuts and handlers. Then it lays out
        /// m_mainMenu from MainMenuMapping, reusing those items by name. The definition pass must
        /// come first for the layout to pick up handlers.
        /// </summary>
        private void CreateMainMenuItems()
        {
            try
            {
                string menuItems = Properties.Resource.MainMenuItems;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(menuItems);
                // Selects MenuItem elements at any depth under any MenuItems element as one flat
                // list, so nesting does not matter in this pass.
                System.Xml.XmlNodeList nodelist = xmlDoc.SelectNodes("//MenuItems//MenuItem");

                //add menu items to main menu
                m_mapMainMenuItems.Clear();
                string shortcutKeyString = "";
                string menuItemName = string.Empty;
                MethodInfo methodInfo ;
                //add menu items to main menu
                ToolStripMenuItem menuItem;
                foreach (XmlNode node in nodelist)
                {
                    menuItemName = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                    // The first definition of a name wins; later nodes with the same name are
                    // ignored.
                    if (!m_mapMainMenuItems.ContainsKey(menuItemName))
                    {
                        menuItem = new ToolStripMenuItem();
                        Type menuItemType = menuItem.GetType();
                        menuItem.Name = menuItemName;
                        menuItem.Image = GetImageFromResource(menuItem.Name);
                        //make sure the image is displayed completely. Because ToStripDropDown's size is set according the
                        //image size and image aspect ratio
                        menuItem.ImageTransparentColor = Color.Transparent;
                        if(menuItem.Name =="CSV_TO_PSQ")
                        {
                            menuItem.ImageTransparentColor = Color.Magenta;
                        }

                        // Shows both image and text, with the image scaled to fit the item's image
                        // area.
                        menuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        menuItem.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                        menuItem.ImageTransparentColor = Color.Magenta;
                        if (node.Attributes["Text"] != null && !String.IsNullOrEmpty(node.Attributes["Text"].Value))
                        {
                            menuItem.Text = node.Attributes["Text"].Value;
                        }
                        if (node.Attributes["ShortcutKey"] != null && !String.IsNullOrEmpty(node.Attributes["ShortcutKey"].Value))
                        {
                            menuItem.ShowShortcutKeys = true;
                            Keys shortcutKeys = SharedGlobals.GetShortcutKey(node.Attributes["ShortcutKey"].Value);
                            menuItem.ShortcutKeys = shortcutKeys;
                            if (!m_mapMenuShortcutKeys.ContainsKey(shortcutKeys))
                            {
                                m_mapMenuShortcutKeys.Add(shortcutKeys, menuItem.Name);
                            }
                        }
                        
                        // The item is mapped before the handler lookup, so the mapping pass can
                        // still reuse it if the lookup fails.
                        m_mapMainMenuItems.Add(menuItemName, menuItem);

                        if (node.Attributes["Type"] != null && !String.IsNullOrEmpty(node.Attributes["Type"].Value))
                        {
                            shortcutKeyString = node.Attributes["Type"].Value;
                            switch (shortcutKeyString)
                            {
                                case "CheckBox":
                                    // A "CheckBox" item toggles its Checked state on each click.
                                    menuItem.CheckOnClick = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        try
                        {
                            //add default click event         
                            if (node.Attributes["OnClick"] == null || String.IsNullOrEmpty(node.Attributes["OnClick"].Value))
                            {
                                shortcutKeyString = "menuItem_Click";
                            }
                            else
                            {
                                shortcutKeyString = node.Attributes["OnClick"].Value;
                            }
                            methodInfo = null;
                            methodInfo = this.GetType().GetMethod(shortcutKeyString, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                            if (null == methodInfo)
                            {
                                continue;
                            }

                            //Get events from the event types of the member
                            foreach (EventInfo eventinfo in menuItemType.GetEvents())
                            {
                                if (eventinfo.Name == "Click")
                                {
                                    Delegate handler = Delegate.CreateDelegate(eventinfo.EventHandlerType, this, shortcutKeyString);
                                    //Use the AddEventHandler method to attach the handler to the event.
                                    eventinfo.AddEventHandler(menuItem, handler);
                                }
                            }

                            methodInfo = null;
                            // This repeats the Click-handler lookup, so DropDownOpening is wired
                            // only for items whose Click handler was found.
                            // menuItem_DropDownOpening is bound by name, and a failure there lands
                            // in the catch.
                            methodInfo = this.GetType().GetMethod(shortcutKeyString, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                            if (null == methodInfo)
                            {
                                continue;
                            }

                            //Get events from the event types of the member
                            foreach (EventInfo eventinfo in menuItemType.GetEvents())
                            {
                                if (eventinfo.Name == "DropDownOpening")
                                {
                                    Delegate handler = Delegate.CreateDelegate(eventinfo.EventHandlerType, this, "menuItem_DropDownOpening");
  
                                    eventinfo.AddEventHandler(menuItem, handler);
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
                // The top-level menu is rebuilt from scratch on every call, while the shortcut map
                // keeps earlier entries.
                m_mainMenu.Items.Clear();
                //create main menu based on the setting file
                shortcutKeyString = "";

                // Each direct child of the first MainMenuMapping element becomes a top-level
                // entry, in document order.
                foreach (XmlNode node in xmlDoc.SelectSingleNode("//MainMenuMapping").ChildNodes)
                {
                    menuItemName = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;

                    ToolStripMenuItem mainMenuItem = null;
                    if (m_mapMainMenuItems.ContainsKey(menuItemName))
                    {
                        mainMenuItem = m_mapMainMenuItems[menuItemName];
                    }
                    else
                    {
                        // A name with no definition gets a new item whose text is the name. That
                        // constructor sets Text, and the item gets no image or Click handler.
                        mainMenuItem = new ToolStripMenuItem(menuItemName);
                    }

                    // A Text attribute in the mapping overrides the text, even on a reused defined
                    // item.
                    if (node.Attributes["Text"] != null && !String.IsNullOrEmpty(node.Attributes["Text"].Value))
                    {
                        mainMenuItem.Text = node.Attributes["Text"].Value;
                    }
                    if (node.Attributes["ShortcutKey"] != null && !String.IsNullOrEmpty(node.Attributes["ShortcutKey"].Value))
                    {
                        mainMenuItem.ShowShortcutKeys = true;
                        Keys shortcutKeys = SharedGlobals.GetShortcutKey(node.Attributes["ShortcutKey"].Value);
                        mainMenuItem.ShortcutKeys = shortcutKeys;
                        if (!m_mapMenuShortcutKeys.ContainsKey(shortcutKeys))
                        {
                            m_mapMenuShortcutKeys.Add(shortcutKeys, mainMenuItem.Name);
                        }
                    }

                    m_mainMenu.Items.Add(mainMenuItem);

                    if (node.HasChildNodes)
                    {
                        // Children are resolved against the same map, so defined items are reused
                        // with their handlers. Unknown names are created by CreateChildMenuItmes,
                        // which does its own handler lookup.
                        mainMenuItem.DropDownItems.AddRange(CreateChildMenuItmes(node, ref m_mapMainMenuItems).ToArray());
                    }
                }
                
            }
            catch(Exception ex)
            {
                // An exception stops the build, but top-level items added so far stay in the menu.
                Console.Write(ex.Message);
            }
            // The guard keeps the strip from being added twice on repeated calls and hides a menu
            // that ended up empty. MainMenuStrip makes it the form's primary menu.
            if (!this.Controls.Contains(m_mainMenu) && m_mainMenu.Items.Count > 0)
            {
                this.Controls.Add(m_mainMenu);
                MainMenuStrip = m_mainMenu;
            }
        }

        /// <summary>
        /// Builds toolbar buttons and toolbars from the ToolbarButtons resource. It first creates
        /// one ButtonTool per defined name, then one docked toolbar per MainMenuMapping child, each
        /// holding instances of those buttons. Buttons have no handlers of their own, so every
        /// click goes through ultraToolbarsManager_ToolClick, identified by the tool key.
        /// </summary>
        private void CreateToolBarItems()
        {
            try
            {
                
                string menuItems = Properties.Resource.ToolbarButtons;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(menuItems);
                string menuItemName = string.Empty; 
                
                ultraToolbarsManager.ToolClick +=new ToolClickEventHandler(ultraToolbarsManager_ToolClick);
                m_mapToolbarItems.Clear();
                
                //clear exsiting button tools.
                ultraToolbarsManager.Tools.Clear();

                ultraToolbarsManager.ToolbarSettings.ToolSpacing = 6;
                ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
                // Magenta pixels in button images are drawn as transparent, and docked toolbars
                // use the large images.
                ultraToolbarsManager.ImageTransparentColor = Color.Magenta;
                ultraToolbarsManager.UseLargeImagesOnToolbar = true;
                
                //create all toolbar buttons
                foreach (XmlNode node in xmlDoc.SelectNodes("//MenuItems//MenuItem"))
                {
                    if (node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME] != null && !String.IsNullOrEmpty(node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value))
                    {

                        menuItemName = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                        // The first definition of a name wins. The name becomes the button's Key,
                        // which the layout below uses to place it.
                        if (!m_mapToolbarItems.ContainsKey(menuItemName))
                        {
                            ButtonTool button = new ButtonTool(menuItemName);
                            button.SharedProps.AppearancesSmall.Appearance.Image = GetImageFromResource(button.Key);
                            // The same resource image serves both small and large appearances; an
                            // unknown name gives no image.
                            button.SharedProps.AppearancesLarge.Appearance.Image = GetImageFromResource(button.Key);

                            if (node.Attributes["Text"] != null && !String.IsNullOrEmpty(node.Attributes["Text"].Value))
                            {
                                button.SharedProps.Caption = node.Attributes["Text"].Value;
                            }
                            if (node.Attributes["ToolTip"] != null && !String.IsNullOrEmpty(node.Attributes["ToolTip"].Value))
                            {
                                button.SharedProps.ToolTipText = node.Attributes["ToolTip"].Value;
                            }
                            m_mapToolbarItems.Add(menuItemName, button);
                            ultraToolbarsManager.Tools.Add(button);
                        }
                    }
                }
                //create all tool bars.
                ultraToolbarsManager.Toolbars.Clear();
         
                string menuText = "";
                int row = 0;
                bool needAddSeperateFlag = false;
                // Each mapping child becomes one toolbar keyed by its name, which is a required
                // attribute.
                foreach (XmlNode node in xmlDoc.SelectSingleNode("//MainMenuMapping").ChildNodes)
                {
                    menuText = node.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                    UltraToolbar toolbar = ultraToolbarsManager.Toolbars.AddToolbar(menuText);
                    toolbar.DockedRow = 0;
                    // DockedColumn takes row and then row is bumped twice more, so successive
                    // toolbars land at columns 0, 2, 4 and so on, all in docked row 0.
                    toolbar.DockedColumn = row++;
                    row ++;  
                    
                    if (node.Attributes["Text"] != null && !String.IsNullOrEmpty(node.Attributes["Text"].Value))
                    {
                        toolbar.Text = node.Attributes["Text"].Value;
                    }
                  
                    if (node.HasChildNodes)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            
                            if(childNode.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME] != null && !String.IsNullOrEmpty(childNode.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value))
                            {
                            
                                menuItemName = childNode.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME].Value;
                                // Names without a defined button are skipped, and a pending
                                // separator waits for the next defined button.
                                if (m_mapToolbarItems.ContainsKey(menuItemName))
                                {
                                    // AddTool places an instance of the shared ButtonTool, so one
                                    // button can appear on several toolbars.
                                    toolbar.Tools.AddTool(menuItemName);
                                    toolbar.Tools[menuItemName].InstanceProps.IsFirstInGroup = false;
                                    //add seperate
                                    if ( needAddSeperateFlag)
                                    {
                                        // Starting a group draws a separator before this tool. For
                                        // children A, separator, B, tool A gets false and B gets
                                        // true.
                                        toolbar.Tools[menuItemName].InstanceProps.IsFirstInGroup = true;
                                        needAddSeperateFlag = false;
                                    }
                                }
                            }
                            else 
                            {
                                //currently only separator has no name
                                if (childNode.Attributes[OptimatorUI.XMLNODE_CONFIG_PROJECTNAME] != null)
                                {
                                    // A child whose name attribute is present but empty marks a
                                    // separator; a child without the attribute is ignored. The
                                    // flag is not reset per toolbar, so a trailing separator
                                    // carries over to the next defined button, even on a later
                                    // toolbar.
                                    needAddSeperateFlag = true;
                                }
                            }
                        }

                    }
                }

            }
            catch(Exception ex)
            {
                // An exception stops the build, and tools and toolbars added so far stay.
                Console.Write(ex.Message);
            }
        }

        #endregion

        #region --- Help related ---

        /// <summary>
        /// Maps an item name to its image by parsing the name into CONTEXT_MENU_ITEMS, then using
        /// the enum overload.
        /// </summary>
        private System.Drawing.Image GetImageFromResource(string menuItemName)
        {
            CONTEXT_MENU_ITEMS menuItem = CONTEXT_MENU_ITEMS.NONE;
            try
            {
                // Parsing ignores case, so "new_project" gives NEW_PROJECT. An unknown, empty or
                // null name throws, is caught, and leaves NONE, which yields null.
                menuItem = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), menuItemName, true);
            }
            catch (Exception)
            {
                
            }
            return GetImageFromResource(menuItem);
        }
        /// <summary>
        /// Returns the resource image for each listed value; several values may share one image.
        /// </summary>
        private System.Drawing.Image GetImageFromResource(CONTEXT_MENU_ITEMS menuItem)
        {
            switch (menuItem)
            {
            case CONTEXT_MENU_ITEMS.NEW_PROJECT:
                return Properties.Resources.NewProject;
                  
            case CONTEXT_MENU_ITEMS.LOAD_PROJECT:
                return Properties.Resources.LoadProject;
                
            case CONTEXT_MENU_ITEMS.SAVE_PROJECT:
                return Properties.Resources.SaveProject;

            case CONTEXT_MENU_ITEMS.SAVEAS_PROJECT:
                return Properties.Resources.SaveAsProject;

            case CONTEXT_MENU_ITEMS.DELETE_PROJECT:
                  return Properties.Resources.DeleteProject;
                
            case CONTEXT_MENU_ITEMS.CLEAR_RESULT:
                return Properties.Resources.ClearResults;

            case CONTEXT_MENU_ITEMS.SAVE_COMPOUNDS:
                return Properties.Resources.SaveCompounds;
                
            case CONTEXT_MENU_ITEMS.IMPORT_FR_DB:
                return Properties.Resources.ImportFromDB;
                
            case CONTEXT_MENU_ITEMS.IMPORT_FR_EXCEL:
                return Properties.Resources.ImportFromExcel;

            case CONTEXT_MENU_ITEMS.IMPORT_FR_METHODS:
                return Properties.Resources.ImportFromAcq;
                
            case CONTEXT_MENU_ITEMS.EXPORT_TO_EXCEL:
                return Properties.Resources.ExportToExcel;
                
            case CONTEXT_MENU_ITEMS.EXTRACT_PEPTIDE:
                return Properties.Resources.ExtractPeptide;
                
            case CONTEXT_MENU_ITEMS.CSV_TO_PSQ:
                return Properties.Resources.CsvToPsq;

            case CONTEXT_MENU_ITEMS.UPDATE_RTS:
                return Properties.Resources.UpdateRetentionTime;
                
            case CONTEXT_MENU_ITEMS.START_OPTIMIZATION:
                return Properties.Resources.Start;
                
            case CONTEXT_MENU_ITEMS.ION_BREAKDOWN_PROFILE:
                return Properties.Resources.IBPGraph;

            case CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION:
                return Properties.Resources.Stop;
                  
            case CONTEXT_MENU_ITEMS.COPY:
                return Properties.Resources.Copy;
      
            
            case CONTEXT_MENU_ITEMS.CUT:
                return Properties.Resources.Cut;

            case CONTEXT_MENU_ITEMS.DELETE_ROW:
            // DELETE_ROW and DELETE share the Delete image.
            case CONTEXT_MENU_ITEMS.DELETE:
                return Properties.Resources.Delete;

            case CONTEXT_MENU_ITEMS.PASTE:
                return Properties.Resources.Paste;
                  
            default:
                // NONE and any unlisted value return null, so the item is shown without an image.
                return null;
            }
            
        }

        /// <summary>
        /// Add Help and About MenuItems to SystemMenu
        /// </summary>
        private void AddMenuItemsToSystemMenu()
        {
            try
            {
                
                IntPtr WindowHandle = System.IntPtr.Zero;
                // GetSystemMenu with a revert flag of 0 returns a handle to the window menu's copy
                // that can be modified. Reading Handle creates the window handle if it does not
                // yet exist.
                WindowHandle = GetSystemMenu(this.Handle, 0);

                //add help to system menu
                AppendMenu(WindowHandle, 0, SYSTEMMENU_HELP_ID, SYSTEMMENU_HELP_TEXT);
                // Flag 0 appends a plain string entry. Choosing an entry sends WM_SYSCOMMAND
                // carrying the given ID, which is how Help and About are told apart.
                AppendMenu(WindowHandle, 0, SYSTEMMENU_ABOUT_ID, SYSTEMMENU_ABOUT_TEXT);
            }
            catch (Exception)
            {
            }

        }


        #endregion

    }
}
