namespace Gardalia.Localisation
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Threading;

    /// <summary>
    /// Provides a simple strongly typed wrapper around the 
    /// <see cref="ResourceManager"/> strongly typed Localisation wrappers.
    /// </summary>
    public class LocalisationManager
    {
        #region structor

        /// <summary>
        /// Cache of one ResourceManager per solution name, created on first use and kept for the
        /// life of this instance. Every access goes through a lock on this dictionary, since the
        /// three public methods may be called from different threads.
        /// </summary>
        private readonly Dictionary<string, ResourceManager> managers =
            new Dictionary<string, ResourceManager>();

        /// <summary>
        /// Method <see cref="GetString(string, string, string)"/>
        /// retrieves a value from the localisation layer for a solution.
        /// </summary>
        /// <param name="SolutionName">The name of the solution to use.</param>
        /// <param name="PropertyName">The name of the resource item to retrieve the value for.</param>
        /// <param name="DefaultValue">The default value to be returned if the item does not exist.</param>
        /// <returns>
        /// Nominally a localised value for the requested resource item uniquely identified
        /// by PropertyName, otherwise the value supplied by DefaultValue.
        /// </returns>
        public string GetString(string SolutionName, string PropertyName, string DefaultValue)
        {
            string returnVal;
            // Any exception, whether from building the manager, a missing resource or token
            // replacement, ends in DefaultValue, and that default is returned without its
            // placeholders being replaced.
            try
            {
                ResourceManager thisManager;
                
                lock (this.managers)
                {
                    // The manifest name is built from SolutionName, so an unknown solution still
                    // gets cached here. The failure only shows up later, when a lookup cannot find
                    // the resources.
                    if (!this.managers.ContainsKey(SolutionName))
                    {
                        //uses the Language of whatever CultureInfo object is assigned to the Thread.CurrentUICulture property (inherited from WinForms)
                        thisManager = new ResourceManager(
                            $"Gardalia.Localisation.{SolutionName}.Localisation",
                            Assembly.GetAssembly(typeof(LocalisationManager)));

                        // The check and the add happen inside the same lock, so two threads asking
                        // for a new solution at once cannot both add it. Without the lock, the
                        // second Add would throw a duplicate-key exception.
                        this.managers.Add(SolutionName, thisManager);
                    }
                    else
                    {
                        thisManager = this.managers[SolutionName];
                    }
                }

                //Get the value from the current localisation manager (appropriate .resx file)
                string Val = thisManager.GetString(PropertyName) ?? DefaultValue;

                // Each placeholder is looked up by calling GetString again for the same solution,
                // so a brand value that itself holds a placeholder is resolved recursively. A
                // brand value that contains its own placeholder would recurse without end.
                returnVal = this.ReplaceTokens(Val, SolutionName);
            }
            catch
            {
                //anything serious happens we just default back to DefaultValue
                returnVal = DefaultValue;
            }

            return returnVal;
        }

        /// <summary>
        /// Resolve tokens in the specified string using the solution for context.
        /// </summary>
        /// <param name="val">
        /// The string to resolve tokens for.
        /// </param>
        /// <param name="solution">
        /// The current solution.
        /// </param>
        /// <returns>
        /// The resolved string.
        /// </returns>
        private string ReplaceTokens(string val, string solution)
        {
            // The placeholders are checked in a fixed order and each is resolved only once. A
            // placeholder that first appears inside a value inserted by a later step is left as it
            // is.
            if (val.Contains("{#ProductName#}"))
            {
                // Replace swaps every occurrence, so "{#ProductName#} and {#ProductName#}" needs
                // only one lookup. If the ProductName resource is missing, the text "Gardalia" is
                // inserted instead.
                val = val.Replace("{#ProductName#}", this.GetString(solution, "ProductName", "Gardalia"));
            }

            if (val.Contains("{#BackupProduct#}"))
            {
                val = val.Replace("{#BackupProduct#}", this.GetString(solution, "BackupProduct", "Backup"));
            }

            if (val.Contains("{#BriefcaseProduct#}"))
            {
                val = val.Replace("{#BriefcaseProduct#}", this.GetString(solution, "BriefcaseProduct", "Briefcase"));
            }

            if (val.Contains("{#TeamFolderProduct#}"))
            {
                val = val.Replace("{#TeamFolderProduct#}", this.GetString(solution, "TeamFolderProduct", "Team Folder"));
            }

            if (val.Contains("{#TeamFoldersProduct#}"))
            {
                val = val.Replace("{#TeamFoldersProduct#}", this.GetString(solution, "TeamFoldersProduct", "Team Folders"));
            }

            return val;
        }

        /// <summary>
        /// Method <see cref="GetObject(string, string)"/> retrieves any resource item based on a supplied property name.
        /// </summary>
        /// <param name="SolutionName">
        /// The name of the solution.
        /// </param>
        /// <param name="PropertyName">
        /// The name of the resource item to retrieve the value for.
        /// </param>
        /// <returns>
        /// A resource item for the requested resource item.
        /// </returns>
        public object GetObject(string SolutionName, string PropertyName)
        {
            // Unlike GetString, this method has no fallback. It returns null for a missing item
            // and lets lookup exceptions reach the caller.
            ResourceManager thisManager;
            
            lock (this.managers)
            {
                if (!this.managers.ContainsKey(SolutionName))
                {
                    //uses the Language of whatever CultureInfo object is assigned to the Thread.CurrentUICulture property (inherited from WinForms)
                    thisManager = new ResourceManager(
                        $"Gardalia.Localisation.{SolutionName}.Localisation",
                        Assembly.GetAssembly(typeof(LocalisationManager)));

                    this.managers.Add(SolutionName, thisManager);
                }
                else
                {
                    thisManager = this.managers[SolutionName];
                }
            }

            //Get the value from the current localisation manager (appropriate .resx file)
            return thisManager.GetObject(PropertyName);
        }

        /// <summary>
        /// Method <see cref="GetResourceImage(string, string)"/>
        /// retrieves a resource image based on the supplied property name.
        /// </summary>
        /// <param name="SolutionName">
        /// The name of the solution to use locally for this call.
        /// </param>
        /// <param name="PropertyName">
        /// The name of the resource item to retrieve the value for.
        /// </param>
        /// <returns>
        /// An <see cref="Image"/> object for the given resource name.
        /// </returns>
        public Image GetResourceImage(string SolutionName, string PropertyName)
        {
            ResourceManager thisManager;

            lock (this.managers)
            {
                if (!this.managers.ContainsKey(SolutionName))
                {
                    //uses the Language of whatever CultureInfo object is assigned to the Thread.CurrentUICulture property (inherited from WinForms)
                    thisManager = new ResourceManager(
                        $"Gardalia.Localisation.{SolutionName}.Localisation",
                        Assembly.GetAssembly(typeof(LocalisationManager)));

                    this.managers.Add(SolutionName, thisManager);
                }
                else
                {
                    thisManager = this.managers[SolutionName];
                }
            }

            Image img;
            try
            {
                // An item stored as a stream fails the cast and is read through the stream below.
                // Null is returned when the item is missing, so callers must check for it.
                img = (Image)thisManager.GetObject(PropertyName);
            }
            catch
            {
                //a stream is just simpler to work with and you can easily convert to an image
                img = Image.FromStream(thisManager.GetStream(PropertyName));
            }

            return img;
        }

        #endregion
    }
}
