using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;


namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
  // This class is responsible for providing adduct and polarity related information. All adduct
  // related information will be available through this class. On initialization of this class
  // all the adduct information will be loaded from the datastore. The datastore may be in the
  // persisted state (.xml file) or the datastore may be in memory. This class is independent of the
  // datastore being memory based or xml based
  //
  // To facilitate this class the data display on the adduct dialog will be populated using
  // structure AdductRecord structure
  // One instance of this class will be active through out the framework. Some of the member will
  // have public scope to take care of any data manipulation the user wants to do. The manipulation
  // can be adding a new record and delection of a record or modification of a record
  // Any of this manipulation will be tracked through the IsChanged property of this class
  // When the adduct information in this class is changed, the records will be loaded from the
  // memory to the datastore
  //
  internal class AdductInfo
  {
    #region Enumeration

    // Enum used to indicate status of adding an new adduct to the datastore
    public enum STATUS_ADD_ADDUCT
    {
      /// <summary>
      /// The numeric values are explicit, so callers may rely on SUCCESS being 0.
      /// </summary>
      SUCCESS            = 0,
      ADDUCT_EXIST       = 1,
      INVALID_ADDUCTNAME = 2,
      DATASTORE_ERROR    = 3
    }

    // Enum used to indicate status of deleteing a new adduct to the datastore
    public enum STATUS_DELETE_ADDUCT
    {
      SUCCESS         = 0,
      DEFAULT_ADDUCT  = 1,
      ADDUCT_NOT_FOUND= 2,
      DATASTORE_ERROR = 3
    }

    #endregion

    #region Const

    // Attribute names used in the Display_InActive.xml file. These names should not be changed
    // because they are  used in accessing the data from the data set object 
    public const string ATTR_ADDUCT_ID      = "AdductId";
    public const string ATTR_ADDUCT_NAME    = "AdductName";
    public const string ATTR_ADDUCT_MASS    = "AdductMass";
    public const string ATTR_ADDUCT_POLARITY= "Polarity";
    public const string ATTR_ADDUCT_DEFAULT = "SystemDefault";

    #endregion
    
    #region Variables

    private int m_recordIndex;
    private ITallalorDataSourceManager m_pDataSourceMgr;
    private ITallalorDataViewerObject  m_pdataViewerObject;
    private DataView              m_dataViewAdduct;
    private ITallalorFilterClause      m_pfilterClause;

    #endregion

    #region Struct

    // Structure for holding adduct record member
    public struct AdductRecord
    {
      public string          adductID;
      public string          adductName;
      public IonPolarity     adductPolarity;
      public bool            adductDafault;
    }

    #endregion

    // Constructor
    public AdductInfo()
    {
      try
      {
        this.m_recordIndex        = -1;
        this.m_pfilterClause      = new TallalorFilterClause();
        this.m_pDataSourceMgr     = new TallalorDataSourceManager();
        this.m_pfilterClause.ClearFilter();
        // The filter is cleared before the view is fetched, so the view holds every adduct in the
        // datastore and every lookup below searches the whole list.
        this.m_pdataViewerObject  = m_pDataSourceMgr.GetAdductsView(this.m_pfilterClause);
        this.m_dataViewAdduct     = m_pdataViewerObject.GetDataView();
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AdductInfo::AdductInfo(): " + excp.Message);
        // The exception is logged and rethrown, so no AdductInfo is ever created without a data
        // view; every other member assumes m_dataViewAdduct is set.
        throw;
      }
    }

    // Returns whether any changes has been done to the datastore. If modification done returns true
    // else returns false. Modification across all the framework
    public bool IsChanged
    {
      get
      {
        try
        {
          // GetChanges returns null when nothing was added, modified or deleted, so both null and
          // zero rows mean nothing is pending.
          DataTable dt = this.m_dataViewAdduct.Table.GetChanges();
          if (null != dt && dt.Rows.Count > 0)
            return true;

          return false;
        }
        catch (Exception excp)
        {
          System.Console.WriteLine("Exception in AdductInfo::IsChanged.get: " + excp.Message);
          // Any failure here is reported as no changes.
          return false;
        }
      }
    }

    // Saves the adduct data from the memory to the datastore. Any working furthure on this dataset
    // will hove the new row from the data store
    public bool Save()
    {
      try
      {
        // AddNew followed at once by Delete on the new row view cancels a pending add before the
        // save, so no empty row from an open edit gets written to the datastore along with the
        // real changes.
        DataRowView drNew = this.m_dataViewAdduct.AddNew();
        drNew.Delete();

        return this.m_pdataViewerObject.Save();
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.Save(): " + excp.Message);
        return false;
      }
    }

    // Returns the adduct record params for the first row in the dataset
    public bool GetFirstRecord(ref AdductRecord adductRecord)
    {
      try
      {
        if (this.m_dataViewAdduct.Count > 0)
        {
          this.m_recordIndex = 0;
          return GetRecord(this.m_recordIndex, ref adductRecord);
        }
        this.m_recordIndex = -1;
        return false;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetFirstRecord(): " + excp.Message);
        return false;
      }
    }

    // Returns the adduct record params for the next row in the dataset
    public bool GetNextRecord(ref AdductRecord adductRecord)
    {
      try
      {
        // The cursor starts at -1 after construction, so the first call here moves to index 0 even
        // without GetFirstRecord.
        this.m_recordIndex = this.m_recordIndex + 1;
        // Running past the end sets the index to -2, not -1. Further calls keep returning false
        // until GetFirstRecord resets the index to 0.
        if (this.m_recordIndex >= this.m_dataViewAdduct.Count || this.m_recordIndex < 0)
        {
          this.m_recordIndex = -2;
          return false;
        }
        return GetRecord(this.m_recordIndex, ref adductRecord);
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetNextRecord(): " + excp.Message);
        return false;
      }
    }

    // Returns the adduct record params for the record having matching adductname and adductpolarity
    public bool GetRecord(string adductName, IonPolarity adductPolarity, ref AdductRecord adductRecord)
    {
      try
      {
        string strPolarity = Globals.GetPolarity(adductPolarity);
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if (0 == string.Compare(adductName, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString(), true) &&
              0 == string.Compare(strPolarity, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString(), true))
            return GetRecord(i, ref adductRecord);
        }
        return false;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetRecord(): " + excp.Message);
        return false;
      }
    }

    // Returns the adduct record params for the record having matching adductID. No polarity is required
    // here because the ID is unique. The display will call this API to fill in the adduct dialog
    public bool GetRecord(string adductID, ref AdductRecord adductRecord)
    {
      try
      {
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if (0 ==  string.Compare(adductID, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_ID].ToString()))
            return GetRecord(i, ref adductRecord);
        }
        // When no row matches the ID this returns false and leaves adductRecord as it was, so
        // callers can use the result to tell a missing ID from a found one.
        return false;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetRecord(): " + excp.Message);
        return false;
      }
    }

    // Returns the adduct record for the record at the index passed. This is a private method and used internaly
    // by others
    private bool GetRecord(int recordIndex, ref AdductRecord adductRecord)
    {
      // A row whose polarity text or default flag cannot be converted still fills the ID and name;
      // the method then returns false with those fields left as they were before the call.
      bool    boolStatus = true;
      try
      {
        if ( recordIndex >= this.m_dataViewAdduct.Count ||  recordIndex < 0 )
          return false;

        adductRecord.adductID     = this.m_dataViewAdduct[recordIndex].Row[AdductInfo.ATTR_ADDUCT_ID].ToString();
        adductRecord.adductName   = this.m_dataViewAdduct[recordIndex].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString();
        try
        {
          adductRecord.adductPolarity = Globals.GetPolarity(this.m_dataViewAdduct[recordIndex].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString());
        }
        catch (Exception)
        {
          boolStatus = false;
        }
        try
        {
          adductRecord.adductDafault  = Convert.ToBoolean(this.m_dataViewAdduct[recordIndex].Row[AdductInfo.ATTR_ADDUCT_DEFAULT].ToString());
        }
        catch (Exception)
        {
          boolStatus = false;
        }
        return boolStatus;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetRecord(): " + excp.Message);
        return false;
      }
    }

    // This method validates the given adductname (signed numeric or formula with + make)
    // It also checks whether the adduct already exist in the list
    public bool ValidateAdduct(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        double  value = -1;
        if (!Globals.RegExpSignedNumericORSignedAlphanumeric.IsMatch(adductName))
          return false;
        // Duplicates are checked on name and polarity together, with name case ignored, so the
        // same name may exist once for each polarity.
        if (this.IsAdductExist(adductName,adductPolarity))
          return false;
        // The sign is dropped before the range check, so MIN_MASS and MAX_MASS apply to the size
        // of the mass and not to its sign: "-50" is checked as 50.
        if (adductName[0] == '+' || adductName[0] == '-')
          adductName = adductName.Remove(0, 1);  // Remove the sign

        if (double.TryParse(adductName,out value))
        {
          if (value < Globals.MIN_MASS || value > Globals.MAX_MASS)
            return false;
          return true;
        }
        return Globals.ValidateFormula(adductName);
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.ValidateAdduct(): " + excp.Message);
        return false;
      }
    }

    // Check whether the given adduct already exist in the list. if not add the given adduct to list
    public STATUS_ADD_ADDUCT AddNewRecord(string adductName, IonPolarity adductPolarity)
    {
      DataRow dr = null;
      try
      {
        // This empty check must come before ValidateAdduct and the sign test, because those read
        // adductName[0].
        if (string.IsNullOrEmpty(adductName))
          return STATUS_ADD_ADDUCT.INVALID_ADDUCTNAME;
        if (!this.ValidateAdduct(adductName,adductPolarity))
          return STATUS_ADD_ADDUCT.INVALID_ADDUCTNAME;

        // Calculate the mass of the given adduct with polarity
        int sign = 0;
        string temp = adductName;
        // Only one leading '+' or '-' is stripped. ValidateAdduct has already checked that the
        // rest is a number in range or a valid formula, so the parse or mass calculation below
        // works on the same text that was validated.
        if (adductName[0] == '+')
        {
          sign = 1;
          temp = adductName.Remove(0, 1);  // Remove the sign
        }
        if (adductName[0] == '-')
        {
          sign = -1;
          temp = adductName.Remove(0, 1);  // Remove the sign
        }
        double mass = -1;
        // A plain number is used as the mass directly; anything that does not parse is treated as
        // a formula and its mass comes from Globals.CalculateMass.
        if (!double.TryParse(temp, out mass))
          mass = Globals.CalculateMass(temp);
        if (sign == -1)
          mass = -mass;


        // Add new row to the datastore with new id generated
        dr = this.m_dataViewAdduct.Table.NewRow();
        // The ID is a fresh GUID string, so two adds of the same name never share an ID;
        // GetRecord(string, ref) relies on IDs being unique and stops at the first match.
        dr[AdductInfo.ATTR_ADDUCT_ID]       = Guid.NewGuid().ToString();
        dr[AdductInfo.ATTR_ADDUCT_NAME]     = adductName;
        // The stored mass carries the sign taken from the name. For "-18.0106" the sign is -1, the
        // digits parse to 18.0106, and the row keeps -18.0106; for "+NH4" the formula mass is
        // stored as a positive value.
        dr[AdductInfo.ATTR_ADDUCT_MASS]     = mass;
        dr[AdductInfo.ATTR_ADDUCT_POLARITY] = Globals.GetPolarity(adductPolarity);
        dr[AdductInfo.ATTR_ADDUCT_DEFAULT]  = false;

        this.m_dataViewAdduct.Table.Rows.Add(dr);

        return STATUS_ADD_ADDUCT.SUCCESS;
      }
      catch (Exception excp)
      {
        // If the row was created but adding it failed, deleting it keeps a half-built row out of
        // the table before the error status is returned.
        if (null != dr)
          dr.Delete();
        System.Console.WriteLine("Exception in AddutInfo.AddNewRecord(): " + excp.Message);
        return STATUS_ADD_ADDUCT.DATASTORE_ERROR;
      }
    }

    // Returns adduct ID for the given adductname and polarity
    public string GetAdductID(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        int index = this.IndexOfAdduct(adductName, adductPolarity);
        if (-1 != index)
          return this.m_dataViewAdduct[index].Row[AdductInfo.ATTR_ADDUCT_ID].ToString();
        // An empty string stands for an adduct that was not found or could not be read.
        return "";
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetAdductID(): " + excp.Message);
        return "";
      }
    }

    // Returns adduct mass for the given adductname and polarity
    public double GetAdductMass(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        double  adductMass = 0.0;
        int index = this.IndexOfAdduct(adductName, adductPolarity);
        if (-1 != index)
          double.TryParse(this.m_dataViewAdduct[index].Row[AdductInfo.ATTR_ADDUCT_MASS].ToString(), out adductMass);

        return adductMass;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.GetAdductMass(): " + excp.Message);
        return 0.0;
      }
    }

    // Returns the index in the view for the given adductname and polarity (zero based), -1 if not found
    public int IndexOfAdduct(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        string strPolarity = Globals.GetPolarity(adductPolarity);
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if ( 0 == string.Compare(adductName,this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString(), true) &&
               0 == string.Compare(strPolarity, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString(), true))
            return i;
        }
        return -1;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.IndexOfAdduct(): " + excp.Message);
        return -1;
      }
    }

    // Delete the non default adduct with the given adductname and polarity
    public STATUS_DELETE_ADDUCT DeleteRecord(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        string strPolarity = Globals.GetPolarity(adductPolarity);
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if (0 == string.Compare(adductName, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString(), true) &&
               0 == string.Compare(strPolarity, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString(), true))
          {
            // The default flag is matched against the text of false.ToString(), so only a row
            // whose flag reads exactly "False" can be deleted; any other text is treated as a
            // default adduct and is kept.
            if (0 == string.Compare(false.ToString(), this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_DEFAULT].ToString()))
            {
              // Deleting through the view marks the row as deleted in the table; it stays a
              // pending change, so IsChanged reports it until Save is called.
              this.m_dataViewAdduct[i].Delete();
              return STATUS_DELETE_ADDUCT.SUCCESS;
            }
            return STATUS_DELETE_ADDUCT.DEFAULT_ADDUCT;
          }
        }
        return STATUS_DELETE_ADDUCT.ADDUCT_NOT_FOUND;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.DeleteRecord(): " + excp.Message);
        return STATUS_DELETE_ADDUCT.DATASTORE_ERROR;
      }
    }

    // Returns whether the given adduct already exist in the list
    public bool IsAdductExist(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        string strPolarity = Globals.GetPolarity(adductPolarity);
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if (0 == string.Compare(adductName, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString(), true) &&
               0 == string.Compare(strPolarity, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString(), true))
              return true;
        }
        return false;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.IsAdductExist(): " + excp.Message);
        return false;
      }
    }

    // Returns whether the given adduct is a system default adduct
    public bool IsDefaultAdduct(string adductName, IonPolarity adductPolarity)
    {
      try
      {
        string strPolarity = Globals.GetPolarity(adductPolarity);
        int count = this.m_dataViewAdduct.Count;
        for (int i = 0; i < count; i++)
        {
          if (0 == string.Compare(adductName, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_NAME].ToString(), true) &&
               0 == string.Compare(strPolarity, this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_POLARITY].ToString(), true))
            return Convert.ToBoolean(this.m_dataViewAdduct[i].Row[AdductInfo.ATTR_ADDUCT_DEFAULT].ToString());
        }
        return false;
      }
      catch (Exception excp)
      {
        System.Console.WriteLine("Exception in AddutInfo.IsDefaultAdduct(): " + excp.Message);
        return false;
      }
    }

  }
}
