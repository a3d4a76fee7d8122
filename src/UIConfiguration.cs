using System.Collections.Generic;

namespace UpgraderPlus
{
    public class UIConfiguration
    {
        public string title;
        public string platformName;
        public string defaultIP;
        public string pathLogo;
        public Dictionary<string, bool> dictionaryUpgradableComponents; // here we store the components with their respective upgrade 
                                                                // capability in each platform.
        public int numComponents;                                       // total number of components this platform has. It's the 
                                                                        // main factor that determines how many group boxes we will 
                                                                        // have in the GUI 
        public List<string> listStrComponents;                                          // a list of the component names

        public UIConfiguration() {
            title = "Example Terminal Vendor";
            platformName = "Terminal";
            defaultIP = "192.168.128.100";
            pathLogo = "./VENDOR_logo.jpg";
            numComponents = 0;
            listStrComponents = new List<string>();
        }

        public UIConfiguration(string title, string platformName, string defaultIP, string pathToLogo, List<string> listComponentNames)
        {
            this.title = title;
            this.platformName = platformName;
            this.defaultIP = defaultIP;
            this.pathLogo = pathToLogo;
            this.dictionaryUpgradableComponents = new Dictionary<string, bool>();
            this.listStrComponents = listComponentNames;
            this.numComponents = listComponentNames.Count;
            for (int i = 0; i < numComponents; i++) 
            {
                this.dictionaryUpgradableComponents.Add(listComponentNames[i], false);
            }
        }
    }
}
