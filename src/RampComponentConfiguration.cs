/*
 * Reads and edits RampConfiguration.xml in the program's folder, whose root holds a Logging
 * element and Component elements keyed by a Key attribute, each containing Section and Parameter
 * elements. Every call reloads the file, so nothing is cached between calls. A
 * ConfigurationSection wraps an element of one loaded document, and its edits reach disk only when
 * SaveComponentConfiguration copies that component's children into a freshly loaded document and
 * saves it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;


namespace BrariVan.Core.Configuration
{
    /// <summary>RAMP configuration: RampConfiguration.xml in the program's folder</summary>
    public static class RampComponentConfiguration
    {
        /// <summary>
        /// Resolved once, against the running assembly's folder rather than the working directory.
        /// </summary>
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, @"RampConfiguration.xml");


        //-------------------------------------------------------------------------------------------------
        public static LoggingConfiguration GetLoggingConfiguration()
        {
            // A missing file throws FileNotFoundException here, while a missing Logging element or
            // File attribute throws NullReferenceException.
            string fileName = XDocument.Load(FilePath).Root.Element(@"Logging").Attribute(@"File").Value;
            // A relative name lands beside the program, while a rooted name is returned unchanged
            // by Path.Combine.
            return new LoggingConfiguration(Path.Combine(AppContext.BaseDirectory, fileName));
        }


        //-------------------------------------------------------------------------------------------------
        public static ConfigurationSection GetComponentConfiguration(string locatorKey)
        {
            return new ConfigurationSection(GetComponent(XDocument.Load(FilePath), locatorKey));
        }


        //-------------------------------------------------------------------------------------------------
        public static void SaveComponentConfiguration(string locatorKey, ConfigurationSection section)
        {
            XDocument document = XDocument.Load(FilePath);
            // ReplaceNodes removes the component's current children but keeps its own attributes,
            // and it copies the section's nodes because they still belong to another document.
            GetComponent(document, locatorKey).ReplaceNodes(section.Element.Nodes());
            document.Save(FilePath);
        }


        //-------------------------------------------------------------------------------------------------
        private static XElement GetComponent(XDocument document, string locatorKey)
        {
            // Only the first component with a matching Key is used, and the string cast yields
            // null for a missing Key attribute.
            return document.Root.Elements(@"Component").FirstOrDefault(e => (string)e.Attribute(@"Key") == locatorKey)
                ?? throw new ApplicationException(string.Format("Component {0} not found in {1}", locatorKey, FilePath));
        }
    }


    /// <summary>A section of the RAMP configuration; a subsection is part of its parent</summary>
    public class ConfigurationSection
    {
        public readonly XElement Element;

        public ConfigurationSection(XElement element)
        {
            Element = element;
        }


        //-------------------------------------------------------------------------------------------------
        public ConfigurationSection GetSubsection(string name)
        {
            XElement section = Element.Elements(@"Section").FirstOrDefault(e => (string)e.Attribute(@"Name") == name);
            // Returns null instead of throwing when no Section has that Name, so callers must
            // check.
            return section == null ? null : new ConfigurationSection(section);
        }


        //-------------------------------------------------------------------------------------------------
        public void SetParameterValue(string key, string value)
        {
            XElement parameter = Element.Elements(@"Parameter").FirstOrDefault(e => (string)e.Attribute(@"Name") == key);
            if (parameter == null)
            {
                // A parameter that does not exist yet is appended after the element's existing
                // children.
                parameter = new XElement(@"Parameter", new XAttribute(@"Name", key));
                Element.Add(parameter);
            }
            // A null value removes the Value attribute instead of setting it.
            parameter.SetAttributeValue(@"Value", value);
        }
    }


    /// <summary>Logging settings: the log file's path</summary>
    public class LoggingConfiguration
    {
        public readonly string FileName;

        public LoggingConfiguration(string fileName)
        {
            FileName = fileName;
        }
    }
}
