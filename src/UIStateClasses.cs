/*
 * StateUI keeps a plain-data model of what the upgrader window should show: the title, status
 * text, IP, connection flag, upgrade progress, menu and button enable flags, the progress bar, and
 * one version box per component. The constructor starts with every menu item and the upgrade
 * button disabled, the progress bar hidden, and both text fields of every box disabled. Box
 * methods take a BoxNumber, treat its integer value as 1-based, reject values outside
 * 1..numComponents with IndexOutOfRangeException, and use list index boxNum - 1. The getters
 * return the live state objects, so changes made through them alter this instance's state.
 */
using System;
using System.Collections.Generic;

namespace UpgraderPlus
{
    public class StateUI
    {
        // current title
        private string currentTitle;

        // current connect status 
        private string currentStatus;

        // current IP address
        private string currentIP;

        // LED has to be initialized to disconnected
        private bool isConnected;

        /// <summary>
        /// currentlyUpgradingBox is meaningful only while isUpgrading is true, because
        /// UpgradingNone clears the flag but leaves the last box number in place.
        /// </summary>
        private bool isUpgrading;
        private BoxNumber currentlyUpgradingBox;

        // the platform will tell us how many components it will have.
        public int numComponents;

        // List of textbox containing the current version for each box num is the number of boxes that 
        // will be generated
        private List<GroupBoxVersionState> listCurrTextboxVersions;

        // this basically stands for startup display state
        private MenuItemsState currMenu;
        private ButtonItemsState currButtons;
        private ProgressBarState currProgressBar;

        /// <summary>
        /// numComponents should match the BoxNumber values in use; with 0 the loop adds no boxes
        /// and every box method throws for any box.
        /// </summary>
        public StateUI(int numComponents)
        {
            this.numComponents = numComponents;
            listCurrTextboxVersions = new List<GroupBoxVersionState>();
            currProgressBar = new ProgressBarState();
            currButtons = new ButtonItemsState();
            currMenu = new MenuItemsState();
            // Set the initial state
            isUpgrading = false;
            isConnected = false;
            currentTitle = "Upgrader+";

            // 1 - all menus will be disabled except status bar
            DisableAll();
            HideProgressBar();

            // The loop counts from 1 so that (BoxNumber)i matches the 1-based checks. For example,
            // numComponents = 3 creates list entries 0, 1 and 2 for boxes 1, 2 and 3. Each Add
            // must come before the two Disable calls, because they index boxNum - 1 and would
            // throw if that entry did not exist yet.
            for (int i = 1; i <= numComponents; i++)
            {
                listCurrTextboxVersions.Add(new GroupBoxVersionState());
                BoxNumber currentBoxNum = (BoxNumber)i;
                DisableBoxContent(currentBoxNum, BoxsContent.CURRENT_VERSION);
                DisableBoxContent(currentBoxNum, BoxsContent.NEW_VERSION);
            }
        }


        // Setters
        public void SetBoxContent(BoxNumber box, BoxsContent whichOne, string newString)
        {
            // Box 2 maps to list index 1; box 0 or numComponents + 1 throws before the list is
            // touched.
            int boxNum = (int)box;
            if (boxNum < 1 || boxNum > numComponents) {
                throw new IndexOutOfRangeException();
            }
            // Any BoxsContent value other than CURRENT_VERSION writes newVersion.
            if (whichOne == BoxsContent.CURRENT_VERSION) {
                this.listCurrTextboxVersions[boxNum - 1].currVersion = newString;
            }
            else{
                this.listCurrTextboxVersions[boxNum - 1].newVersion = newString;
            }
        }



        // Getters 
        public string GetBoxContents(BoxNumber box, BoxsContent whichOne)
        {
            int boxNum = (int)box;
            if (boxNum < 1 || boxNum > numComponents)
            {
                throw new IndexOutOfRangeException();
            }
            // Here the test is reversed: any value other than NEW_VERSION reads currVersion.
            if (whichOne == BoxsContent.NEW_VERSION)
            {
                return this.listCurrTextboxVersions[boxNum - 1].newVersion;
            }
            else
            {
                return this.listCurrTextboxVersions[boxNum - 1].currVersion;
            }

        }

        // Disable Box content
        public void DisableBoxContent(BoxNumber box, BoxsContent whichOne)
        {
            int boxNum = (int)box;
            if (boxNum < 1 || boxNum > numComponents)
            {
                throw new IndexOutOfRangeException();
            }
            // As in the getter, every value other than NEW_VERSION affects the current-version
            // field.
            if (whichOne == BoxsContent.NEW_VERSION)
            {
                listCurrTextboxVersions[boxNum - 1].isNewVersionEnabled = false;
            }
            else
            {
                listCurrTextboxVersions[boxNum - 1].isCurrVersionEnabled = false;
            }
        }

        // Enable box content
        public void EnableBoxContent(BoxNumber box, BoxsContent whichOne)
        {
            int boxNum = (int)box;
            if (boxNum < 1 || boxNum > numComponents)
            {
                throw new IndexOutOfRangeException();
            }
            if (whichOne == BoxsContent.NEW_VERSION)
            {
                this.listCurrTextboxVersions[boxNum - 1].isNewVersionEnabled = true;
            }
            else
            {
                this.listCurrTextboxVersions[boxNum - 1].isCurrVersionEnabled = true;
            }
        }

        /// <summary>
        /// The box is range-checked before isUpgrading is set, so a bad box number leaves the
        /// upgrade state unchanged.
        /// </summary>
        public void UpgradingBox(BoxNumber box)
        {
            int boxNum = (int)box;
            if (boxNum < 1 || boxNum > numComponents)
            {
                throw new IndexOutOfRangeException();
            }
            isUpgrading = true;
            currentlyUpgradingBox = box;
        }

        public void UpgradingNone()
        {
            isUpgrading = false;
        }

        // Menu items state handling

        public void EnableReset()
        {
            // Four menu items are enabled here, while the upgrade menu item and the upgrade button
            // keep whatever state they had.
            this.currMenu.isConfigureModemEnabled = true;
            this.currMenu.isResetModemEnabled = true;
            this.currMenu.isGetSWVersionEnabled = true;
            this.currMenu.isExitEnabled = true;
        }

        /// <summary>
        /// DisableAll and EnableAll leave both restore flags alone, so restore is switched only
        /// through disableRestoreButton and enableRestoreButton.
        /// </summary>
        public void DisableAll() {
            this.currMenu.isGetSWVersionEnabled = false;
            this.currMenu.isConfigureModemEnabled = false;
            this.currMenu.isResetModemEnabled = false;
            this.currMenu.isUpgradeEnabled = false;
            this.currMenu.isExitEnabled = false;

            this.currButtons.isUpgradeEnabled = false;
        }

        public void EnableAll()
        {
            this.currMenu.isGetSWVersionEnabled = true;
            this.currMenu.isConfigureModemEnabled = true;
            this.currMenu.isResetModemEnabled = true;
            this.currMenu.isUpgradeEnabled = true;
            this.currMenu.isExitEnabled = true;

            this.currButtons.isUpgradeEnabled = true;
        }

        /// <summary>
        /// The restore menu item and the restore button are always set together, so they stay in
        /// step.
        /// </summary>
        public void disableRestoreButton() {
            this.currMenu.isRestoreEnabled = false;
            this.currButtons.isRestoreEnabled = false;
        }


        public void enableRestoreButton()
        {
            this.currMenu.isRestoreEnabled = true;
            this.currButtons.isRestoreEnabled = true;
        }

        // LED  stuff
        // those led functions are just a design decision. If you don't like it
        // you can change connect status string to anything you want
        public void LEDDisconnected()
        {
            this.isConnected = false;
        }

        public void LEDConnected()
        {
            this.isConnected = true;
        }

        // status bar
        public void UpdateProgressBar(int value)
        {
            // The value is stored as given, with no clamping to any range.
            currProgressBar.value = value;
        }

        public void ShowProgressBar()
        {
            currProgressBar.isVisible = true;
        }

        public void HideProgressBar()
        {
            currProgressBar.isVisible = false;
        }

        // other setters an getters...
        public void SetStatus(string msg)
        {
            currentStatus = msg;
        }

        public void SetIPAddress(string newIP)
        {
             currentIP = newIP;
        }

        public void SetTitle(string newTitle)
        {
            currentTitle = newTitle;
        }

        public string GetStatus()
        {
            return currentStatus ;
        }

        /// <summary>
        /// The caller gets the same MenuItemsState instance this object holds, so any flags changed
        /// through it change this state too.
        /// </summary>
        public MenuItemsState GetMenuItemsState()
        {
            return currMenu;
        }

        /// <summary>
        /// The returned list is the internal one, in box order, so entry i belongs to box i + 1.
        /// </summary>
        public List<GroupBoxVersionState> GetListTextboxVersions()
        {
            return listCurrTextboxVersions;
        }

            public ButtonItemsState GetButtonItemsState()
        {
            return currButtons;
        }
        public ProgressBarState GetProgressBarState()
        {
            return currProgressBar;
        }

        public string GetIP()
        {
            return currentIP;
        }

        public bool GetConnectionStatus()
        {
            return isConnected;
        }


        public bool GetUpgradingStatus()
        {
            return isUpgrading;
        }

        public BoxNumber GetUpgradingBox()
        {
            return currentlyUpgradingBox;
        }

        public string GetTitle()
        {
            return currentTitle;
        }
    }

    // this is a class that guarantees that no exceptions will be threw
    // and at same time will track the current state of a box
    public class GroupBoxVersionState
    {
        /// <summary>
        /// Both version strings stay null until SetBoxContent writes them, and the enable flags
        /// default to false.
        /// </summary>
        public string newVersion;
        public string currVersion;
        public bool isNewVersionEnabled;
        public bool isCurrVersionEnabled;
    }

    public class MenuItemsState
    {
        /// <summary>
        /// All flags default to false; StateUI sets them through DisableAll, EnableAll, EnableReset
        /// and the restore methods.
        /// </summary>
        public bool isGetSWVersionEnabled;
        public bool isConfigureModemEnabled;
        public bool isResetModemEnabled;
        public bool isUpgradeEnabled;
        public bool isRestoreEnabled;
        public bool isExitEnabled;
    }

    public class ButtonItemsState
    {
        /// <summary>
        /// These mirror the upgrade and restore menu flags and change in the same StateUI calls.
        /// </summary>
        public bool isRestoreEnabled;
        public bool isUpgradeEnabled;
    }

    public class ProgressBarState
    {
        /// <summary>
        /// isVisible starts false and value starts at 0; ShowProgressBar, HideProgressBar and
        /// UpdateProgressBar are the only writers inside StateUI.
        /// </summary>
        public bool isVisible;
        public int value;
    }



}
