/*
 * Keeps report-run settings in HKEY_CURRENT_USER and mirrors them into the public m_data object,
 * which other code reads and edits. It uses two registry locations. The base key in
 * AR_REGISTRY_KEY holds three recent-report lists of up to 30 entries each. A subkey under it,
 * named NESTING or ATP according to the m_atp flag, holds on/off flags, source paths and margins.
 * read_data resets m_data to defaults through init_data, overwrites each field that has a stored
 * value, and reloads the three lists; write_data writes the flags, paths and margins back but not
 * the lists.
 */
using System;
using System.Collections;
using ActiveReports_Viewer.Classes;

namespace ActiveReports_Viewer.Views
{
	/// <summary>
	/// Derives from Form, but the members shown here do registry input and output on m_data; the
	/// only form setup is the resource and name assignment in InitializeComponent.
	/// </summary>
	public class regFORM : System.Windows.Forms.Form
	{
		/// <summary>
		/// Base registry path under HKEY_CURRENT_USER. get_Reports_key returns it unchanged, and
		/// get_RunDialog_key appends a NESTING or ATP subkey to it.
		/// </summary>
		private string AR_REGISTRY_KEY = ActiveReports_Common.DorririaFolders.DorririaReportRegistryKey;
    /// <summary>
    /// Shared in-memory settings that init_data resets, read_data fills from the registry and
    /// write_data persists; it is public so callers can edit it between a read and a write.
    /// </summary>
    public RegDATA m_data = new RegDATA();

    /// <summary>
    /// Value names in the run-dialog subkey. Each of the six groups XML, RPX, SHT, PRT, SST and USE
    /// has an -Active flag stored as "1" or "0" and a -Source string; SHT, PRT, SST and USE also
    /// have five float margin values.
    /// </summary>
    const string AR_REGISTRY_KEY_XML_ACTIVE = "XML-Active";
    const string AR_REGISTRY_KEY_XML_SOURCE = "XML-Source";
    const string AR_REGISTRY_KEY_RPX_ACTIVE = "RPX-Active";
    const string AR_REGISTRY_KEY_RPX_SOURCE = "RPX-Source";
    const string AR_REGISTRY_KEY_SHT_ACTIVE = "SHT-Active";
    const string AR_REGISTRY_KEY_SHT_SOURCE = "SHT-Source";
    const string AR_REGISTRY_KEY_SHT_TOP = "SHT-Top";
    const string AR_REGISTRY_KEY_SHT_BOTTOM = "SHT-Bottom";
    const string AR_REGISTRY_KEY_SHT_LEFT = "SHT-Left";
    const string AR_REGISTRY_KEY_SHT_RIGHT = "SHT-Right";
    const string AR_REGISTRY_KEY_SHT_GUTTER = "SHT-Gutter";
    const string AR_REGISTRY_KEY_PRT_ACTIVE = "PRT-Active";
    const string AR_REGISTRY_KEY_PRT_SOURCE = "PRT-Source";
    const string AR_REGISTRY_KEY_PRT_TOP = "PRT-Top";
    const string AR_REGISTRY_KEY_PRT_BOTTOM = "PRT-Bottom";
    const string AR_REGISTRY_KEY_PRT_LEFT = "PRT-Left";
    const string AR_REGISTRY_KEY_PRT_RIGHT = "PRT-Right";
    const string AR_REGISTRY_KEY_PRT_GUTTER = "PRT-Gutter";
    const string AR_REGISTRY_KEY_SST_ACTIVE = "SST-Active";
    const string AR_REGISTRY_KEY_SST_SOURCE = "SST-Source";
    const string AR_REGISTRY_KEY_SST_TOP = "SST-Top";
    const string AR_REGISTRY_KEY_SST_BOTTOM = "SST-Bottom";
    const string AR_REGISTRY_KEY_SST_LEFT = "SST-Left";
    const string AR_REGISTRY_KEY_SST_RIGHT = "SST-Right";
    const string AR_REGISTRY_KEY_SST_GUTTER = "SST-Gutter";
    const string AR_REGISTRY_KEY_USE_ACTIVE = "USE-Active";
    const string AR_REGISTRY_KEY_USE_SOURCE = "USE-Source";
    const string AR_REGISTRY_KEY_USE_TOP = "USE-Top";
    const string AR_REGISTRY_KEY_USE_BOTTOM = "USE-Bottom";
    const string AR_REGISTRY_KEY_USE_LEFT = "USE-Left";
    const string AR_REGISTRY_KEY_USE_RIGHT = "USE-Right";
    const string AR_REGISTRY_KEY_USE_GUTTER = "USE-Gutter";
    
    /// <summary>
    /// Chooses the subkey that get_RunDialog_key builds: false gives NESTING and true gives ATP.
    /// init_data, read_data and write_data set it from their atp argument before touching the
    /// subkey.
    /// </summary>
    private bool m_atp = false;
    
    /// <summary>
    /// Value names under the base key for the three recent lists, RR-XML-nn, RR-RPX-nn and
    /// RR-TXT-nn with nn from 01 to 30; read_xml, read_rpx and read_txt read them in that order.
    /// </summary>
    const string AR_REGISTRY_KEY_RR_XML_01 = "RR-XML-01";
    const string AR_REGISTRY_KEY_RR_RPX_01 = "RR-RPX-01";
    const string AR_REGISTRY_KEY_RR_TXT_01 = "RR-TXT-01";
    const string AR_REGISTRY_KEY_RR_XML_02 = "RR-XML-02";
    const string AR_REGISTRY_KEY_RR_RPX_02 = "RR-RPX-02";
    const string AR_REGISTRY_KEY_RR_TXT_02 = "RR-TXT-02";
    const string AR_REGISTRY_KEY_RR_XML_03 = "RR-XML-03";
    const string AR_REGISTRY_KEY_RR_RPX_03 = "RR-RPX-03";
    const string AR_REGISTRY_KEY_RR_TXT_03 = "RR-TXT-03";
    const string AR_REGISTRY_KEY_RR_XML_04 = "RR-XML-04";
    const string AR_REGISTRY_KEY_RR_RPX_04 = "RR-RPX-04";
    const string AR_REGISTRY_KEY_RR_TXT_04 = "RR-TXT-04";
    const string AR_REGISTRY_KEY_RR_XML_05 = "RR-XML-05";
    const string AR_REGISTRY_KEY_RR_RPX_05 = "RR-RPX-05";
    const string AR_REGISTRY_KEY_RR_TXT_05 = "RR-TXT-05";
    const string AR_REGISTRY_KEY_RR_XML_06 = "RR-XML-06";
    const string AR_REGISTRY_KEY_RR_RPX_06 = "RR-RPX-06";
    const string AR_REGISTRY_KEY_RR_TXT_06 = "RR-TXT-06";
    const string AR_REGISTRY_KEY_RR_XML_07 = "RR-XML-07";
    const string AR_REGISTRY_KEY_RR_RPX_07 = "RR-RPX-07";
    const string AR_REGISTRY_KEY_RR_TXT_07 = "RR-TXT-07";
    const string AR_REGISTRY_KEY_RR_XML_08 = "RR-XML-08";
    const string AR_REGISTRY_KEY_RR_RPX_08 = "RR-RPX-08";
    const string AR_REGISTRY_KEY_RR_TXT_08 = "RR-TXT-08";
    const string AR_REGISTRY_KEY_RR_XML_09 = "RR-XML-09";
    const string AR_REGISTRY_KEY_RR_RPX_09 = "RR-RPX-09";
    const string AR_REGISTRY_KEY_RR_TXT_09 = "RR-TXT-09";
    const string AR_REGISTRY_KEY_RR_XML_10 = "RR-XML-10";
    const string AR_REGISTRY_KEY_RR_RPX_10 = "RR-RPX-10";
    const string AR_REGISTRY_KEY_RR_TXT_10 = "RR-TXT-10";
    const string AR_REGISTRY_KEY_RR_XML_11 = "RR-XML-11";
    const string AR_REGISTRY_KEY_RR_RPX_11 = "RR-RPX-11";
    const string AR_REGISTRY_KEY_RR_TXT_11 = "RR-TXT-11";
    const string AR_REGISTRY_KEY_RR_XML_12 = "RR-XML-12";
    const string AR_REGISTRY_KEY_RR_RPX_12 = "RR-RPX-12";
    const string AR_REGISTRY_KEY_RR_TXT_12 = "RR-TXT-12";
    const string AR_REGISTRY_KEY_RR_XML_13 = "RR-XML-13";
    const string AR_REGISTRY_KEY_RR_RPX_13 = "RR-RPX-13";
    const string AR_REGISTRY_KEY_RR_TXT_13 = "RR-TXT-13";
    const string AR_REGISTRY_KEY_RR_XML_14 = "RR-XML-14";
    const string AR_REGISTRY_KEY_RR_RPX_14 = "RR-RPX-14";
    const string AR_REGISTRY_KEY_RR_TXT_14 = "RR-TXT-14";
    const string AR_REGISTRY_KEY_RR_XML_15 = "RR-XML-15";
    const string AR_REGISTRY_KEY_RR_RPX_15 = "RR-RPX-15";
    const string AR_REGISTRY_KEY_RR_TXT_15 = "RR-TXT-15";
    const string AR_REGISTRY_KEY_RR_XML_16 = "RR-XML-16";
    const string AR_REGISTRY_KEY_RR_RPX_16 = "RR-RPX-16";
    const string AR_REGISTRY_KEY_RR_TXT_16 = "RR-TXT-16";
    const string AR_REGISTRY_KEY_RR_XML_17 = "RR-XML-17";
    const string AR_REGISTRY_KEY_RR_RPX_17 = "RR-RPX-17";
    const string AR_REGISTRY_KEY_RR_TXT_17 = "RR-TXT-17";
    const string AR_REGISTRY_KEY_RR_XML_18 = "RR-XML-18";
    const string AR_REGISTRY_KEY_RR_RPX_18 = "RR-RPX-18";
    const string AR_REGISTRY_KEY_RR_TXT_18 = "RR-TXT-18";
    const string AR_REGISTRY_KEY_RR_XML_19 = "RR-XML-19";
    const string AR_REGISTRY_KEY_RR_RPX_19 = "RR-RPX-19";
    const string AR_REGISTRY_KEY_RR_TXT_19 = "RR-TXT-19";
    const string AR_REGISTRY_KEY_RR_XML_20 = "RR-XML-20";
    const string AR_REGISTRY_KEY_RR_RPX_20 = "RR-RPX-20";
    const string AR_REGISTRY_KEY_RR_TXT_20 = "RR-TXT-20";
    const string AR_REGISTRY_KEY_RR_XML_21 = "RR-XML-21";
    const string AR_REGISTRY_KEY_RR_RPX_21 = "RR-RPX-21";
    const string AR_REGISTRY_KEY_RR_TXT_21 = "RR-TXT-21";
    const string AR_REGISTRY_KEY_RR_XML_22 = "RR-XML-22";
    const string AR_REGISTRY_KEY_RR_RPX_22 = "RR-RPX-22";
    const string AR_REGISTRY_KEY_RR_TXT_22 = "RR-TXT-22";
    const string AR_REGISTRY_KEY_RR_XML_23 = "RR-XML-23";
    const string AR_REGISTRY_KEY_RR_RPX_23 = "RR-RPX-23";
    const string AR_REGISTRY_KEY_RR_TXT_23 = "RR-TXT-23";
    const string AR_REGISTRY_KEY_RR_XML_24 = "RR-XML-24";
    const string AR_REGISTRY_KEY_RR_RPX_24 = "RR-RPX-24";
    const string AR_REGISTRY_KEY_RR_TXT_24 = "RR-TXT-24";
    const string AR_REGISTRY_KEY_RR_XML_25 = "RR-XML-25";
    const string AR_REGISTRY_KEY_RR_RPX_25 = "RR-RPX-25";
    const string AR_REGISTRY_KEY_RR_TXT_25 = "RR-TXT-25";
    const string AR_REGISTRY_KEY_RR_XML_26 = "RR-XML-26";
    const string AR_REGISTRY_KEY_RR_RPX_26 = "RR-RPX-26";
    const string AR_REGISTRY_KEY_RR_TXT_26 = "RR-TXT-26";
    const string AR_REGISTRY_KEY_RR_XML_27 = "RR-XML-27";
    const string AR_REGISTRY_KEY_RR_RPX_27 = "RR-RPX-27";
    const string AR_REGISTRY_KEY_RR_TXT_27 = "RR-TXT-27";
    const string AR_REGISTRY_KEY_RR_XML_28 = "RR-XML-28";
    const string AR_REGISTRY_KEY_RR_RPX_28 = "RR-RPX-28";
    const string AR_REGISTRY_KEY_RR_TXT_28 = "RR-TXT-28";
    const string AR_REGISTRY_KEY_RR_XML_29 = "RR-XML-29";
    const string AR_REGISTRY_KEY_RR_RPX_29 = "RR-RPX-29";
    const string AR_REGISTRY_KEY_RR_TXT_29 = "RR-TXT-29";
    const string AR_REGISTRY_KEY_RR_XML_30 = "RR-XML-30";
    const string AR_REGISTRY_KEY_RR_RPX_30 = "RR-RPX-30";
    const string AR_REGISTRY_KEY_RR_TXT_30 = "RR-TXT-30";

    /// <summary>
    /// Base key path used by every *_Reports_* helper, which is where the recent lists live.
    /// </summary>
    private string get_Reports_key()
    {
      return AR_REGISTRY_KEY;
    }

    /// <summary>
    /// Builds the run-dialog subkey path from m_atp at call time. With base key B it returns
    /// B\NESTING, or B\ATP when m_atp is true, so changing the flag between calls sends reads and
    /// writes to a different subkey.
    /// </summary>
    private string get_RunDialog_key()
    {
      string path = get_Reports_key();
      string rdkey = path + @"\" + @"NESTING";
      if (m_atp) rdkey = path + @"\" + @"ATP";
      return rdkey;
    }

    /// <summary>
    /// Reports whether the run-dialog subkey holds the value named akey. GetValue returns null for
    /// an absent name, and calling ToString on that throws, so a missing value lands in the catch;
    /// the catch and the later null check both give false. CreateSubKey opens the key for writing
    /// and creates it when absent, so this check also leaves the subkey in place.
    /// </summary>
    private bool validate_RunDialog_reg(string akey)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      bool vFlag=true;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
      if(avalue==null)
      {
        vFlag=false;
      }
      return vFlag;
    }

    /// <summary>
    /// Reads a flag as text and returns true only for exactly "1". The values "0" and "true", a
    /// missing value or a read error all give false.
    /// </summary>
    private bool get_RunDialog_b(string akey)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      return (avalue!=null && avalue.Equals("1"));
    }

    /// <summary>
    /// Reads a float from its stored text and returns 1.0f when the value is absent or unreadable.
    /// float.Parse sits outside the try, so stored text it cannot parse throws to the caller. The
    /// text is parsed with the current culture, and set_RunDialog_f wrote it with the current
    /// culture, so values round-trip on a machine with an unchanged culture.
    /// </summary>
    private float get_RunDialog_f(string akey)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      if(avalue!=null)
      {
        return float.Parse(avalue);
      }
      
      // The 1.0f fallback applies to every name, including gutters; read_data avoids it by
      // checking validate_RunDialog_reg before each read.
      return 1.0f;
    }

    /// <summary>
    /// Reads an int that must be positive: "5" gives 5, while "0", "-3" or a missing value give -1.
    /// int.Parse is outside the try, so non-numeric text throws to the caller.
    /// </summary>
    private int get_RunDialog_i(string akey)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      if(avalue!=null)
      {
        int ivalue = int.Parse(avalue);
        if(ivalue>0) return ivalue;
      }
      
      return -1;
    }

    /// <summary>
    /// Returns the stored text, or null when the name is absent or the read fails. Callers treat
    /// null as "no value".
    /// </summary>
    private string get_RunDialog_s(string vkey)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(vkey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return avalue;
    }

    /// <summary>
    /// Stores a flag as the string "1" or "0", the form get_RunDialog_b compares against, and
    /// returns false if SetValue throws. CreateSubKey is outside the try, so a failure to open or
    /// create the key propagates instead of returning false.
    /// </summary>
    private bool set_RunDialog_b(string akey, bool active)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = active? "1" : "0";
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(akey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Stores the float as its current-culture string rather than as a registry number, so that
    /// get_RunDialog_f can read it back with float.Parse.
    /// </summary>
    private bool set_RunDialog_f(string akey, float value)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = value.ToString();
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(akey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Stores a string and returns false when SetValue throws. Registry SetValue rejects a null
    /// value with ArgumentNullException, so a null value is not written and any earlier stored text
    /// stays.
    /// </summary>
    private bool set_RunDialog_s(string vkey, string value)
    {
      string path = get_RunDialog_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = value;
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(vkey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Writes a flag and source pair in that order and discards both results, so a caller cannot
    /// tell whether either write failed.
    /// </summary>
    void set_RunDialog_reg(string akey, bool active, string vkey, string value)
    {
      set_RunDialog_b(akey, active);
      set_RunDialog_s(vkey, value);
    }

    /// <summary>
    /// Same existence check as validate_RunDialog_reg, but against the base key instead of the
    /// NESTING or ATP subkey.
    /// </summary>
    private bool validate_Reports_reg(string akey)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      bool vFlag=true;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
      if(avalue==null)
      {
        vFlag=false;
      }
      return vFlag;
    }

    /// <summary>
    /// Base-key version of get_RunDialog_b: true only for the exact text "1".
    /// </summary>
    private bool get_Reports_b(string akey)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      return (avalue!=null && avalue.Equals("1"));
    }

    /// <summary>
    /// Base-key version of get_RunDialog_f. A missing value gives 1.0f, and unparsable text throws
    /// from float.Parse.
    /// </summary>
    private float get_Reports_f(string akey)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      if(avalue!=null)
      {
        return float.Parse(avalue);
      }
      
      return 1.0f;
    }

    /// <summary>
    /// Base-key version of get_RunDialog_i. A positive stored integer is returned as is, anything
    /// else gives -1, and non-numeric text throws.
    /// </summary>
    private int get_Reports_i(string akey)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(akey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }

      if(avalue!=null)
      {
        int ivalue = int.Parse(avalue);
        if(ivalue>0) return ivalue;
      }
      
      return -1;
    }

    /// <summary>
    /// Base-key string reader used by the three list readers. A null result for an absent name is
    /// what ends each list.
    /// </summary>
    private string get_Reports_s(string vkey)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue=null;
      
      try
      {
        avalue = regKey.GetValue(vkey, null).ToString();
      }
      catch(Exception eErr)
      {
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return avalue;
    }

    /// <summary>
    /// Base-key flag writer that stores "1" or "0" and returns false only when SetValue throws.
    /// </summary>
    private bool set_Reports_b(string akey, bool active)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = active? "1" : "0";
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(akey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Base-key float writer that stores the current-culture string of the value.
    /// </summary>
    private bool set_Reports_f(string akey, float value)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = value.ToString();
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(akey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Base-key string writer. A null value makes SetValue throw, which is caught and reported as
    /// false.
    /// </summary>
    private bool set_Reports_s(string vkey, string value)
    {
      string path = get_Reports_key();
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
      string avalue = value;
      bool vFlag=true;
      
      try
      {
        regKey.SetValue(vkey, avalue);
      }
      catch(Exception eErr)
      {
        vFlag=false;
      }
      finally
      {
        if(regKey != null) regKey.Close();
      }
        
      return vFlag;
    }

    /// <summary>
    /// Base-key counterpart of set_RunDialog_reg that writes the flag and then the string, ignoring
    /// both results.
    /// </summary>
    void set_Reports_reg(string akey, bool active, string vkey, string value)
    {
      set_Reports_b(akey, active);
      set_Reports_s(vkey, value);
    }

    /// <summary>
    /// Supplies the reports directory and the last-used path; this class only forwards those three
    /// calls to it.
    /// </summary>
    readonly regUTIL m_util = new regUTIL();
    
    public string GetReportsDirectory()
    {
      return m_util.GetReportsDirectory();
    }

    public string GetLastPath()
    {
      return m_util.GetLastPath();
    }

    public bool SetLastPath(string value)
    {
      return m_util.SetLastPath(value);
    }
    
    /// <summary>
    /// Resets m_data to defaults after setting m_atp. In ATP mode the XML source is blank and the
    /// sheet report is based on "Default ATP Report"; otherwise the XML source is built from
    /// "Nesting" in the XML folder. Every margin group gets 1.0 on its four sides and a 0 gutter.
    /// The recent lists are emptied.
    /// </summary>
    public void init_data(bool atp)
    {
      m_atp = atp;
      
      // Both folders come from the same reports directory; for a directory D they are D\XML and
      // D\NST.
      string xmlDir = GetReportsDirectory() + @"\XML";
      string nstDir = GetReportsDirectory() + @"\NST";
      
      m_data.rd.XML_Active = true;
      m_data.rd.XML_Text = Add_Prefix_Suffix("Nesting", xmlDir, ".xml");
      // ATP mode starts with no XML source, even though XML_Active stays true.
      if (m_atp)
      {
        m_data.rd.XML_Text = "";
      }
      m_data.rd.RPX_Active = false;
      m_data.rd.RPX_Text = "";
      m_data.rd.SHT_Active = true;
      // The sheet report default depends on the mode, and both names are combined with the NST
      // folder and the .rpx suffix.
      string n = m_atp ? "Default ATP Report" : "Default Nesting Report";
      m_data.rd.SHT_Text = Add_Prefix_Suffix(n, nstDir, ".rpx");
      m_data.rd.PRT_Active = false;
      m_data.rd.PRT_Text = "";
      m_data.rd.SST_Active = false;
      m_data.rd.SST_Text = "";
      m_data.rd.USE_Active = false;
      m_data.rd.USE_Text = "";
      m_data.SHT_Margins.top = 1.0f;
      m_data.SHT_Margins.bottom = 1.0f;
      m_data.SHT_Margins.left = 1.0f;
      m_data.SHT_Margins.right = 1.0f;
      m_data.SHT_Margins.gutter = 0.0f;
      m_data.PRT_Margins.top = 1.0f;
      m_data.PRT_Margins.bottom = 1.0f;
      m_data.PRT_Margins.left = 1.0f;
      m_data.PRT_Margins.right = 1.0f;
      m_data.PRT_Margins.gutter = 0.0f;
      m_data.SST_Margins.top = 1.0f;
      m_data.SST_Margins.bottom = 1.0f;
      m_data.SST_Margins.left = 1.0f;
      m_data.SST_Margins.right = 1.0f;
      m_data.SST_Margins.gutter = 0.0f;
      m_data.USE_Margins.top = 1.0f;
      m_data.USE_Margins.bottom = 1.0f;
      m_data.USE_Margins.left = 1.0f;
      m_data.USE_Margins.right = 1.0f;
      m_data.USE_Margins.gutter = 0.0f;

      // Emptying the lists here means that a later read finding no stored entries leaves them
      // empty instead of keeping older contents.
      m_data.rr.x.Clear();
      m_data.rr.r.Clear();
      m_data.rr.t.Clear();
    }

    /// <summary>
    /// Order matters: defaults come first, so any value missing from the registry keeps its default
    /// instead of a stale one. Each field is copied only when validate_RunDialog_reg finds its
    /// name; for example, with SHT-Top absent the top margin stays 1.0.
    /// </summary>
    public void read_data(bool atp)
    {
      m_atp = atp;
      init_data(atp);
      
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_XML_ACTIVE))
        m_data.rd.XML_Active = get_RunDialog_b(AR_REGISTRY_KEY_XML_ACTIVE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_XML_SOURCE))
        m_data.rd.XML_Text = get_RunDialog_s(AR_REGISTRY_KEY_XML_SOURCE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_RPX_ACTIVE))
        m_data.rd.RPX_Active = get_RunDialog_b(AR_REGISTRY_KEY_RPX_ACTIVE);
      if (validate_RunDialog_reg(AR_REGISTRY_KEY_RPX_SOURCE))
        m_data.rd.RPX_Text = get_RunDialog_s(AR_REGISTRY_KEY_RPX_SOURCE);

      //This should always be false
      m_data.rd.RPX_Active = false;

      // Flags and sources for the sheet, PRT, SST and USE groups follow the same check-then-read
      // pattern as the XML pair.
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_ACTIVE))
        m_data.rd.SHT_Active = get_RunDialog_b(AR_REGISTRY_KEY_SHT_ACTIVE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_SOURCE))
        m_data.rd.SHT_Text = get_RunDialog_s(AR_REGISTRY_KEY_SHT_SOURCE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_ACTIVE))
        m_data.rd.PRT_Active = get_RunDialog_b(AR_REGISTRY_KEY_PRT_ACTIVE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_SOURCE))
        m_data.rd.PRT_Text = get_RunDialog_s(AR_REGISTRY_KEY_PRT_SOURCE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_ACTIVE))
        m_data.rd.SST_Active = get_RunDialog_b(AR_REGISTRY_KEY_SST_ACTIVE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_SOURCE))
        m_data.rd.SST_Text = get_RunDialog_s(AR_REGISTRY_KEY_SST_SOURCE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_ACTIVE))
        m_data.rd.USE_Active = get_RunDialog_b(AR_REGISTRY_KEY_USE_ACTIVE);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_SOURCE))
        m_data.rd.USE_Text = get_RunDialog_s(AR_REGISTRY_KEY_USE_SOURCE);
      // Margins are read as floats. Stored text that float.Parse rejects throws out of read_data
      // and leaves m_data holding only the values copied so far.
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_TOP))
        m_data.SHT_Margins.top = get_RunDialog_f(AR_REGISTRY_KEY_SHT_TOP);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_BOTTOM))
        m_data.SHT_Margins.bottom = get_RunDialog_f(AR_REGISTRY_KEY_SHT_BOTTOM);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_LEFT))
        m_data.SHT_Margins.left =	get_RunDialog_f(AR_REGISTRY_KEY_SHT_LEFT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_RIGHT))
        m_data.SHT_Margins.right =	get_RunDialog_f(AR_REGISTRY_KEY_SHT_RIGHT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SHT_GUTTER))
        m_data.SHT_Margins.gutter =	get_RunDialog_f(AR_REGISTRY_KEY_SHT_GUTTER);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_TOP))
        m_data.PRT_Margins.top = get_RunDialog_f(AR_REGISTRY_KEY_PRT_TOP);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_BOTTOM))
        m_data.PRT_Margins.bottom = get_RunDialog_f(AR_REGISTRY_KEY_PRT_BOTTOM);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_LEFT))
        m_data.PRT_Margins.left =	get_RunDialog_f(AR_REGISTRY_KEY_PRT_LEFT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_RIGHT))
        m_data.PRT_Margins.right =	get_RunDialog_f(AR_REGISTRY_KEY_PRT_RIGHT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_PRT_GUTTER))
        m_data.PRT_Margins.gutter =	get_RunDialog_f(AR_REGISTRY_KEY_PRT_GUTTER);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_TOP))
        m_data.SST_Margins.top = get_RunDialog_f(AR_REGISTRY_KEY_SST_TOP);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_BOTTOM))
        m_data.SST_Margins.bottom = get_RunDialog_f(AR_REGISTRY_KEY_SST_BOTTOM);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_LEFT))
        m_data.SST_Margins.left =	get_RunDialog_f(AR_REGISTRY_KEY_SST_LEFT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_RIGHT))
        m_data.SST_Margins.right =	get_RunDialog_f(AR_REGISTRY_KEY_SST_RIGHT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_SST_GUTTER))
        m_data.SST_Margins.gutter =	get_RunDialog_f(AR_REGISTRY_KEY_SST_GUTTER);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_TOP))
        m_data.USE_Margins.top = get_RunDialog_f(AR_REGISTRY_KEY_USE_TOP);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_BOTTOM))
        m_data.USE_Margins.bottom = get_RunDialog_f(AR_REGISTRY_KEY_USE_BOTTOM);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_LEFT))
        m_data.USE_Margins.left =	get_RunDialog_f(AR_REGISTRY_KEY_USE_LEFT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_RIGHT))
        m_data.USE_Margins.right =	get_RunDialog_f(AR_REGISTRY_KEY_USE_RIGHT);
      if(validate_RunDialog_reg(AR_REGISTRY_KEY_USE_GUTTER))
        m_data.USE_Margins.gutter =	get_RunDialog_f(AR_REGISTRY_KEY_USE_GUTTER);
      
      // The lists are read last and from the base key rather than the NESTING or ATP subkey, so
      // both modes see the same lists.
      read_xml();
      read_rpx();
      read_txt();
    }

    /// <summary>
    /// Empties the three lists without touching the flags, paths or margins; calling fill_all
    /// afterwards gives 30 "X" placeholders in each list.
    /// </summary>
    public void clear_rr()
    {
      m_data.rr.x.Clear();
      m_data.rr.r.Clear();
      m_data.rr.t.Clear();
    }

    /// <summary>
    /// Pads all three lists to 30 entries, in the order xml, rpx, txt.
    /// </summary>
    public void fill_all()
    {
      fill_xml();
      fill_rpx();
      fill_txt();
    }
  
    /// <summary>
    /// Appends "X" until the list holds 30 entries; a list that already has 30 or more is left
    /// unchanged.
    /// </summary>
    public void fill_xml()
    {
      const string vx = "X";
      // "X" has length 1, so the list readers and make_xml_modal treat it as an empty slot rather
      // than a real entry.
      while (m_data.rr.x.Count < 30)
      {
        m_data.rr.x.Add(vx);
      }
    }

    /// <summary>
    /// Pads x to 30 entries, then replaces each placeholder from index 1 on with the entry before
    /// it. The previous entry has already been updated, so a value cascades: ["a.xml","b.xml"] ends
    /// with "b.xml" in slots 2 through 29. Index 0 is never replaced, so an empty list ends up as
    /// 30 "X" entries.
    /// </summary>
    public void make_xml_modal()
    {
      fill_xml();
      for (int c=1;c<m_data.rr.x.Count;c++)
      {
        // A length of 1 or less matches the "X" padding and empty strings. A null entry would make
        // ToString throw.
        if(m_data.rr.x[c].ToString().Length <= 1)
        {
          m_data.rr.x[c] = m_data.rr.x[c-1];
        }
      }
    }
    
    /// <summary>
    /// Rebuilds x from RR-XML-01 upward and stops at the first name that is missing or has fewer
    /// than two characters, so entries after a gap are never read. For example, with 01 and 02 set,
    /// 03 absent and 04 set, the list gets two entries. The list never exceeds 30 entries.
    /// </summary>
    public void read_xml()
    {
      m_data.rr.x.Clear();
      string avalue;
      ArrayList akey = new ArrayList();
      akey.Add(AR_REGISTRY_KEY_RR_XML_01);
      akey.Add(AR_REGISTRY_KEY_RR_XML_02);
      akey.Add(AR_REGISTRY_KEY_RR_XML_03);
      akey.Add(AR_REGISTRY_KEY_RR_XML_04);
      akey.Add(AR_REGISTRY_KEY_RR_XML_05);
      akey.Add(AR_REGISTRY_KEY_RR_XML_06);
      akey.Add(AR_REGISTRY_KEY_RR_XML_07);
      akey.Add(AR_REGISTRY_KEY_RR_XML_08);
      akey.Add(AR_REGISTRY_KEY_RR_XML_09);
      akey.Add(AR_REGISTRY_KEY_RR_XML_10);
      akey.Add(AR_REGISTRY_KEY_RR_XML_11);
      akey.Add(AR_REGISTRY_KEY_RR_XML_12);
      akey.Add(AR_REGISTRY_KEY_RR_XML_13);
      akey.Add(AR_REGISTRY_KEY_RR_XML_14);
      akey.Add(AR_REGISTRY_KEY_RR_XML_15);
      akey.Add(AR_REGISTRY_KEY_RR_XML_16);
      akey.Add(AR_REGISTRY_KEY_RR_XML_17);
      akey.Add(AR_REGISTRY_KEY_RR_XML_18);
      akey.Add(AR_REGISTRY_KEY_RR_XML_19);
      akey.Add(AR_REGISTRY_KEY_RR_XML_20);
      akey.Add(AR_REGISTRY_KEY_RR_XML_21);
      akey.Add(AR_REGISTRY_KEY_RR_XML_22);
      akey.Add(AR_REGISTRY_KEY_RR_XML_23);
      akey.Add(AR_REGISTRY_KEY_RR_XML_24);
      akey.Add(AR_REGISTRY_KEY_RR_XML_25);
      akey.Add(AR_REGISTRY_KEY_RR_XML_26);
      akey.Add(AR_REGISTRY_KEY_RR_XML_27);
      akey.Add(AR_REGISTRY_KEY_RR_XML_28);
      akey.Add(AR_REGISTRY_KEY_RR_XML_29);
      akey.Add(AR_REGISTRY_KEY_RR_XML_30);

      for(int vc = 0; vc < akey.Count; vc++)
      {
        avalue = get_Reports_s(akey[vc].ToString());
        // A one-character value such as "X" ends the list just like a missing one, so stored
        // placeholders cut the list off at that slot.
        if(avalue!=null && avalue.Length>1)
        {
          m_data.rr.x.Add(avalue);
        }
        else
        {
          // Returning stops the whole read; the list keeps only the entries gathered before the
          // gap.
          return;
        }
      }
    }

    /// <summary>
    /// Pads the rpx list r to 30 entries with "X", the same way fill_xml pads x.
    /// </summary>
    public void fill_rpx()
    {
      const string vx = "X";
      while (m_data.rr.r.Count < 30)
      {
        m_data.rr.r.Add(vx);
      }
    }

    /// <summary>
    /// Rebuilds r from RR-RPX-01 upward and stops at the first missing or one-character value, as
    /// read_xml does for x.
    /// </summary>
    public void read_rpx()
    {
      m_data.rr.r.Clear();
      string avalue;
      ArrayList akey = new ArrayList();
      akey.Add(AR_REGISTRY_KEY_RR_RPX_01);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_02);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_03);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_04);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_05);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_06);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_07);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_08);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_09);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_10);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_11);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_12);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_13);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_14);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_15);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_16);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_17);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_18);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_19);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_20);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_21);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_22);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_23);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_24);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_25);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_26);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_27);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_28);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_29);
      akey.Add(AR_REGISTRY_KEY_RR_RPX_30);

      for(int vc = 0; vc < akey.Count; vc++)
      {
        avalue = get_Reports_s(akey[vc].ToString());
        if(avalue!=null && avalue.Length>1)
        {
          m_data.rr.r.Add(avalue);
        }
        else
        {
          return;
        }
      }
    }

    /// <summary>
    /// Pads the txt list t to 30 entries with "X", the same way fill_xml pads x.
    /// </summary>
    public void fill_txt()
    {
      const string vx = "X";
      while (m_data.rr.t.Count < 30)
      {
        m_data.rr.t.Add(vx);
      }
    }

    /// <summary>
    /// Rebuilds t from RR-TXT-01 upward and stops at the first missing or one-character value, as
    /// read_xml does for x.
    /// </summary>
    public void read_txt()
    {
      m_data.rr.t.Clear();
      string avalue;
      ArrayList akey = new ArrayList();
      akey.Add(AR_REGISTRY_KEY_RR_TXT_01);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_02);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_03);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_04);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_05);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_06);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_07);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_08);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_09);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_10);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_11);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_12);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_13);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_14);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_15);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_16);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_17);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_18);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_19);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_20);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_21);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_22);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_23);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_24);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_25);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_26);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_27);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_28);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_29);
      akey.Add(AR_REGISTRY_KEY_RR_TXT_30);

      for(int vc = 0; vc < akey.Count; vc++)
      {
        avalue = get_Reports_s(akey[vc].ToString());
        if(avalue!=null && avalue.Length>1)
        {
          m_data.rr.t.Add(avalue);
        }
        else
        {
          return;
        }
      }
    }
    
    /// <summary>
    /// Writes six flag and source pairs, then 20 margin values, to the subkey chosen by atp; it
    /// ignores every write result and does not write the recent lists. A group whose Text is null
    /// still gets its flag written, while its stored source keeps its earlier value because
    /// set_RunDialog_s fails on null.
    /// </summary>
    public void write_data(bool atp)
    {
      m_atp = atp;

      // RPX_Active is written as held in m_data, but read_data forces it to false on the next
      // read, whatever was stored.
      set_RunDialog_reg(AR_REGISTRY_KEY_XML_ACTIVE, m_data.rd.XML_Active,
                           AR_REGISTRY_KEY_XML_SOURCE, m_data.rd.XML_Text);
      set_RunDialog_reg(AR_REGISTRY_KEY_RPX_ACTIVE,	m_data.rd.RPX_Active,
                           AR_REGISTRY_KEY_RPX_SOURCE, m_data.rd.RPX_Text);
      set_RunDialog_reg(AR_REGISTRY_KEY_SHT_ACTIVE,	m_data.rd.SHT_Active,
                           AR_REGISTRY_KEY_SHT_SOURCE, m_data.rd.SHT_Text);
      set_RunDialog_reg(AR_REGISTRY_KEY_PRT_ACTIVE,	m_data.rd.PRT_Active,
                           AR_REGISTRY_KEY_PRT_SOURCE, m_data.rd.PRT_Text);
      set_RunDialog_reg(AR_REGISTRY_KEY_SST_ACTIVE,	m_data.rd.SST_Active,
                           AR_REGISTRY_KEY_SST_SOURCE, m_data.rd.SST_Text);
      set_RunDialog_reg(AR_REGISTRY_KEY_USE_ACTIVE,	m_data.rd.USE_Active,
                           AR_REGISTRY_KEY_USE_SOURCE, m_data.rd.USE_Text);
      // Margins are stored as current-culture strings, which get_RunDialog_f in read_data parses
      // back.
      set_RunDialog_f(AR_REGISTRY_KEY_SHT_TOP, m_data.SHT_Margins.top);			
      set_RunDialog_f(AR_REGISTRY_KEY_SHT_BOTTOM, m_data.SHT_Margins.bottom);			
      set_RunDialog_f(AR_REGISTRY_KEY_SHT_LEFT, m_data.SHT_Margins.left);
      set_RunDialog_f(AR_REGISTRY_KEY_SHT_RIGHT, m_data.SHT_Margins.right);
      set_RunDialog_f(AR_REGISTRY_KEY_SHT_GUTTER, m_data.SHT_Margins.gutter);
      set_RunDialog_f(AR_REGISTRY_KEY_PRT_TOP, m_data.PRT_Margins.top);			
      set_RunDialog_f(AR_REGISTRY_KEY_PRT_BOTTOM, m_data.PRT_Margins.bottom);			
      set_RunDialog_f(AR_REGISTRY_KEY_PRT_LEFT, m_data.PRT_Margins.left);
      set_RunDialog_f(AR_REGISTRY_KEY_PRT_RIGHT, m_data.PRT_Margins.right);
      set_RunDialog_f(AR_REGISTRY_KEY_PRT_GUTTER, m_data.PRT_Margins.gutter);
      set_RunDialog_f(AR_REGISTRY_KEY_SST_TOP, m_data.SST_Margins.top);			
      set_RunDialog_f(AR_REGISTRY_KEY_SST_BOTTOM, m_data.SST_Margins.bottom);			
      set_RunDialog_f(AR_REGISTRY_KEY_SST_LEFT, m_data.SST_Margins.left);
      set_RunDialog_f(AR_REGISTRY_KEY_SST_RIGHT, m_data.SST_Margins.right);
      set_RunDialog_f(AR_REGISTRY_KEY_SST_GUTTER, m_data.SST_Margins.gutter);
      set_RunDialog_f(AR_REGISTRY_KEY_USE_TOP, m_data.USE_Margins.top);			
      set_RunDialog_f(AR_REGISTRY_KEY_USE_BOTTOM, m_data.USE_Margins.bottom);			
      set_RunDialog_f(AR_REGISTRY_KEY_USE_LEFT, m_data.USE_Margins.left);
      set_RunDialog_f(AR_REGISTRY_KEY_USE_RIGHT, m_data.USE_Margins.right);
      set_RunDialog_f(AR_REGISTRY_KEY_USE_GUTTER, m_data.USE_Margins.gutter);
    }
		
		/// <summary>
		/// Designer-style setup that applies the "$this" resources to the form and sets its name;
		/// it adds no controls.
		/// </summary>
		private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(regFORM));
      this.SuspendLayout();
      // 
      // $this
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.Font = null;
      this.Icon = null;
      this.Name = "regFORM";
      this.ResumeLayout(false);
    }
  }
}
