/*
 * Loads translated strings from an XML file into a dictionary that maps keys to text for one
 * language. Before any member is used, the static constructor sets the file path to a "Resourcen"
 * folder beside the entry or library assembly, along with the tag, attribute and language keys.
 * GetTranslatedDictionaryFromXML reads the file again on each call.
 */
namespace PRIDALOR.LIB
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Controls;
  using System.Xml;

  public class StringTranslator
  {
    #region +++++  fields  +++++

    // public region-keys
    public static readonly string sRgNmAll;
    public static readonly string sRgNmDartusEditor;

    // public language-keys
    public static readonly string sLgDefault;

    public static readonly string sLgDEU;
    public static readonly string sLgFRA;
    public static readonly string sLgITA;

    // internal data-filename
    private static readonly string sPath, sFile01;

    // internal xml-documet definitions
    private static readonly string sRootTag, sRegionAttName;

    #endregion

    // internal static constructor (is always called first before using;
    static StringTranslator()
    {
      Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(StringTranslator).Assembly;   // hosted library: no entry assembly
      sPath = Path.GetDirectoryName(assembly.Location);
      sPath = Path.Combine(sPath, "Resourcen");

      sFile01 = Path.Combine(sPath, "DartusLgStrings.xml");

      sRootTag = "LgStrings";
      sRegionAttName = "nm";

      sRgNmAll = "";
      sRgNmDartusEditor = "DartusEditor";

      sLgDEU = "ch-DE";
      sLgFRA = "ch-FR";
      sLgITA = "ch-IT";
      sLgDefault = sLgDEU;
    }

    //
    #region +++++  public static methodes  +++++

    // -------  shortcut dictionaties ---------------
    public static Dictionary<string,string> GetTranslatedDictionaryFromXML()
    {
      return GetTranslatedDictionaryFromXML(sRgNmAll, sLgDefault);
    }
    
    // -------  main methode ---------------
    public static Dictionary<string, string> GetTranslatedDictionaryFromXML(string sRegion, string sLg)
    {
      Dictionary<string, string> dictRet = null;

      try
      {
        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external references in the file are not fetched during loading.
        xDoc.XmlResolver = null;
        xDoc.Load(sFile01);

        XmlNode xRoot = xDoc.DocumentElement;
        dictRet = new Dictionary<string, string>();
        // Expected shape: an LgStrings root, region children with an nm attribute, item elements
        // whose tag is the key, and language elements such as ch-DE that hold the text. Any other
        // root name yields an empty dictionary.
        if (xRoot.Name == sRootTag)
        {
          foreach (XmlNode rgNode in xRoot.ChildNodes)
          {
            XmlAttribute rgNmAttrib = rgNode.Attributes[sRegionAttName];
            // An empty region selects all regions, and in that case the nm attribute is never
            // read.
            if (string.IsNullOrEmpty(sRegion) || rgNmAttrib.Value == sRegion)
            {
              foreach (XmlNode itemNode in rgNode.ChildNodes)
              {
                foreach (XmlNode lgNode in itemNode.ChildNodes)
                {
                  if (lgNode.Name == sLg)
                  {
                    string sKey = itemNode.Name;
                    string sValue = lgNode.InnerText;
                    // Add throws on a repeated key, for example the same item tag in two selected
                    // regions, and that exception lands in the catch below.
                    dictRet.Add(sKey, sValue);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Every failure, from a missing file to a duplicate key, is rethrown as a plain Exception
        // that names the file, without the original exception attached.
        throw new Exception("Error - " + sFile01 + ": " + ex.Message);
      }
      return dictRet;
    }

    #endregion

  }
}
