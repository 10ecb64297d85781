/*
 * Turns a form alias, a feature id and a parameter list into a string key, then maps that key to
 * an integer moniker. The key comes from the replaceable static MonikerGenerator. The integer
 * comes from a static table that every instance shares. Equal inputs therefore give the same id
 * anywhere in the process. ClearMonikers and RemoveMonikerById edit that shared table.
 */
namespace Melbevia.Platform.WpfShell
{
  using System;
  using System.Collections;
  using System.Text;
  using Melbevia.Platform.Collections;
  
  public class AppFormMoniker
  {
    // ---------------------------------------------------------------------------------------------
    // 
    // This class describes the moniker being used for an instance of a form or page
    // 
    // ---------------------------------------------------------------------------------------------
    private int m_Moniker;
    private string m_FormAlias = string.Empty;
    private string m_FeatureId = string.Empty;
    private ParameterList m_Parameters;
    
    // Static area for generating monikers
    private static int s_LastMonikerId = 0;
    private static Hashtable s_MonikerList = new Hashtable();
    
    public delegate string MonikerGeneratorDelegate(string formAlias, string featureId, 
      ParameterList parameters);
    
    // Generator used to build the moniker key
    public static MonikerGeneratorDelegate MonikerGenerator = new MonikerGeneratorDelegate(DefaultMonikerGenerator);
    
    
    // ---------------------------------------------------------------------------------------------
    // 
    // This static method is a method of generating a unique string moniker within the application
    // 
    // ---------------------------------------------------------------------------------------------
    private static string DefaultMonikerGenerator(string formAlias, string featureId, 
      ParameterList parameters)
    {
      // Example: alias "Orders", null feature and one parameter Id=5 give "OrdersNFPKIdPV5PC1".
      // With no parameters the key is "OrdersNFPC0".
      StringBuilder sb = new StringBuilder(200);
      
      // Form alias
      if (formAlias != null)
      {
        sb.Append(formAlias);
      }
      
      // Feature
      string strFeature = "NF";
      // A null or empty feature id becomes "NF", so both give the same key.
      if (featureId != null && featureId != string.Empty)
      {
        strFeature = featureId;
      }
      
      sb.Append(strFeature);

      // Parameters
      string strParameterCount = "PC0";
      
      if (parameters != null && parameters.Count > 0)
      {
        strParameterCount = "PC" + parameters.Count.ToString();
                        
        // Pairs are appended in the list's enumeration order, and the count suffix is added after
        // them.
        foreach (System.Collections.DictionaryEntry de in parameters)
        {
          sb.Append("PK");
          sb.Append(de.Key.ToString());
          sb.Append("PV");
          sb.Append(de.Value.ToString());
        }
      }
      
      sb.Append(strParameterCount); 
      
      return sb.ToString();
    }


    public AppFormMoniker(string formAlias, string featureId, ParameterList parameters)
    {
      // The key is registered or looked up first, so two monikers built from equal inputs share
      // one id.
      m_Moniker = GetMonikerId(MonikerGenerator(
        formAlias, featureId, parameters));
                  
      m_FormAlias = formAlias;
      m_FeatureId = featureId;
      m_Parameters = parameters;
    }
    
    /// <summary>
    /// Wraps an existing id without registering it. Alias and feature stay empty and Parameters
    /// stays null.
    /// </summary>
    public AppFormMoniker(int monikerId)
    {
      m_Moniker = monikerId;
    }
    
    public int Moniker
    {
      get{return m_Moniker;}
    }
    
    public string FormAlias
    {
      get{return m_FormAlias;}
    }
    
    public string FeatureId
    {
      get{return m_FeatureId;}
    }
    
    public ParameterList Parameters
    {
      get{return m_Parameters;}
    }
    
    private static int GetMonikerId(string key)
    {
      int retval = 0;
      
      // A known key returns its existing id and leaves the counter untouched.
      if (s_MonikerList.Contains(key) == true)
      {
        retval = (int)s_MonikerList[key];
      }
      else
      {
        // When the counter reaches int.MaxValue, every mapping is dropped and numbering restarts
        // at 1. Ids issued earlier can then be handed out again.
        if (s_LastMonikerId < int.MaxValue)
        {
          s_LastMonikerId += 1;
        }
        else
        {
          ClearMonikers();
          s_LastMonikerId +=1;
        }
        
        s_MonikerList.Add(key, s_LastMonikerId);
        retval = s_LastMonikerId;
      }
      
      return retval;
    }

    public static void ClearMonikers()
    {
      // Resetting the counter makes the next new key get id 1.
      s_MonikerList.Clear();
      s_LastMonikerId = 0;
    }
    
    public static void RemoveMonikerById(int monikerId)
    {
      // The table is keyed by string, so finding an id needs a scan. The counter is not lowered,
      // so a removed id is not reissued before a clear or wrap.
      if (s_MonikerList.ContainsValue(monikerId) == true)
      {
        // We have the moniker so now we need to find the key required to remove
        string key = null;
        
        foreach (System.Collections.DictionaryEntry de in s_MonikerList)
        {
          if ((int)de.Value == monikerId)
          {
            key = (string)de.Key;
            break;
          }
        }
        
        if (key != null)
        {
          s_MonikerList.Remove(key);
        }
      }
    }
  }
}
