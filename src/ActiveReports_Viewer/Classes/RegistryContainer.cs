/*
 * Keeps the settings of a report run dialog in the current user's registry and mirrors them in a
 * shared RegistryData object. InitData fills that object with defaults, ReadData overlays whatever
 * the registry holds, and WriteData stores the flags, source texts and margins back. The three
 * recent-report lists are only read here, never written. The isAtp flag that each of InitData,
 * ReadData and WriteData stores picks the NESTING or ATP subkey for every run-dialog read and
 * write that follows. Flags are stored as "1" or "0", and margins as invariant-culture text.
 */
using System;
using System.Collections;
using ActiveReports_Common;

namespace ActiveReports_Viewer.Classes
{
    /// <summary>
    /// Every method works on whatever RegistryData the property holds at call time. Values move
    /// between that object and the registry only when a public method is called, so edits made in
    /// memory are lost unless WriteData runs.
    /// </summary>
    public class RegistryContainer
    {
        //Registry values as strings for read/write
        #region Registry keys and container

        private const string RegistryKeyXmlActive = "XML-Active";
        /// <summary>
        /// Each of the six groups XML, RPX, SHT, PRT, SST and USE has an -Active value written as
        /// "1" or "0" and a -Source text value; only SHT, PRT, SST and USE carry the five margin
        /// values below.
        /// </summary>
        private const string RegistryKeyXmlSource = "XML-Source";

        private const string RegistryKeyRpxActive = "RPX-Active";
        private const string RegistryKeyRpxSource = "RPX-Source";

        private const string RegistryKeyShtActive = "SHT-Active";
        private const string RegistryKeyShtSource = "SHT-Source";
        /// <summary>
        /// Margin values are read through GetRunDialogF and written through SetRunDialogF, so they
        /// exist only under the NESTING or ATP subkey chosen by isAtp.
        /// </summary>
        private const string RegistryKeyShtTop = "SHT-Top";
        private const string RegistryKeyShtBottom = "SHT-Bottom";
        private const string RegistryKeyShtLeft = "SHT-Left";
        private const string RegistryKeyShtRight = "SHT-Right";
        private const string RegistryKeyShtGutter = "SHT-Gutter";

        private const string RegistryKeyPrtActive = "PRT-Active";
        private const string RegistryKeyPrtSource = "PRT-Source";
        private const string RegistryKeyPrtTop = "PRT-Top";
        private const string RegistryKeyPrtBottom = "PRT-Bottom";
        private const string RegistryKeyPrtLeft = "PRT-Left";
        private const string RegistryKeyPrtRight = "PRT-Right";
        private const string RegistryKeyPrtGutter = "PRT-Gutter";

        private const string RegistryKeySstActive = "SST-Active";
        private const string RegistryKeySstSource = "SST-Source";
        private const string RegistryKeySstTop = "SST-Top";
        private const string RegistryKeySstBottom = "SST-Bottom";
        private const string RegistryKeySstLeft = "SST-Left";
        private const string RegistryKeySstRight = "SST-Right";
        private const string RegistryKeySstGutter = "SST-Gutter";

        private const string RegistryKeyUseActive = "USE-Active";
        private const string RegistryKeyUseSource = "USE-Source";
        private const string RegistryKeyUseTop = "USE-Top";
        private const string RegistryKeyUseBottom = "USE-Bottom";
        private const string RegistryKeyUseLeft = "USE-Left";
        private const string RegistryKeyUseRight = "USE-Right";
        private const string RegistryKeyUseGutter = "USE-Gutter";

        /// <summary>
        /// The RR values form three numbered lists of 30 slots each. ReadXml, ReadRpx and ReadTxt
        /// walk them in order from 01 and stop at the first missing slot, so a gap hides every
        /// later slot of that list.
        /// </summary>
        private const string RegistryKeyRrXml01 = "RR-XML-01";
        private const string RegistryKeyRrRpx01 = "RR-RPX-01";
        private const string RegistryKeyRrTxt01 = "RR-TXT-01";

        private const string RegistryKeyRrXml02 = "RR-XML-02";
        private const string RegistryKeyRrRpx02 = "RR-RPX-02";
        private const string RegistryKeyRrTxt02 = "RR-TXT-02";

        private const string RegistryKeyRrXml03 = "RR-XML-03";
        private const string RegistryKeyRrRpx03 = "RR-RPX-03";
        private const string RegistryKeyRrTxt03 = "RR-TXT-03";

        private const string RegistryKeyRrXml04 = "RR-XML-04";
        private const string RegistryKeyRrRpx04 = "RR-RPX-04";
        private const string RegistryKeyRrTxt04 = "RR-TXT-04";

        private const string RegistryKeyRrXml05 = "RR-XML-05";
        private const string RegistryKeyRrRpx05 = "RR-RPX-05";
        private const string RegistryKeyRrTxt05 = "RR-TXT-05";

        private const string RegistryKeyRrXml06 = "RR-XML-06";
        private const string RegistryKeyRrRpx06 = "RR-RPX-06";
        private const string RegistryKeyRrTxt06 = "RR-TXT-06";

        private const string RegistryKeyRrXml07 = "RR-XML-07";
        private const string RegistryKeyRrRpx07 = "RR-RPX-07";
        private const string RegistryKeyRrTxt07 = "RR-TXT-07";

        private const string RegistryKeyRrXml08 = "RR-XML-08";
        private const string RegistryKeyRrRpx08 = "RR-RPX-08";
        private const string RegistryKeyRrTxt08 = "RR-TXT-08";

        private const string RegistryKeyRrXml09 = "RR-XML-09";
        private const string RegistryKeyRrRpx09 = "RR-RPX-09";
        private const string RegistryKeyRrTxt09 = "RR-TXT-09";

        private const string RegistryKeyRrXml10 = "RR-XML-10";
        private const string RegistryKeyRrRpx10 = "RR-RPX-10";
        private const string RegistryKeyRrTxt10 = "RR-TXT-10";

        private const string RegistryKeyRrXml11 = "RR-XML-11";
        private const string RegistryKeyRrRpx11 = "RR-RPX-11";
        private const string RegistryKeyRrTxt11 = "RR-TXT-11";

        private const string RegistryKeyRrXml12 = "RR-XML-12";
        private const string RegistryKeyRrRpx12 = "RR-RPX-12";
        private const string RegistryKeyRrTxt12 = "RR-TXT-12";

        private const string RegistryKeyRrXml13 = "RR-XML-13";
        private const string RegistryKeyRrRpx13 = "RR-RPX-13";
        private const string RegistryKeyRrTxt13 = "RR-TXT-13";

        private const string RegistryKeyRrXml14 = "RR-XML-14";
        private const string RegistryKeyRrRpx14 = "RR-RPX-14";
        private const string RegistryKeyRrTxt14 = "RR-TXT-14";

        private const string RegistryKeyRrXml15 = "RR-XML-15";
        private const string RegistryKeyRrRpx15 = "RR-RPX-15";
        private const string RegistryKeyRrTxt15 = "RR-TXT-15";

        private const string RegistryKeyRrXml16 = "RR-XML-16";
        private const string RegistryKeyRrRpx16 = "RR-RPX-16";
        private const string RegistryKeyRrTxt16 = "RR-TXT-16";

        private const string RegistryKeyRrXml17 = "RR-XML-17";
        private const string RegistryKeyRrRpx17 = "RR-RPX-17";
        private const string RegistryKeyRrTxt17 = "RR-TXT-17";

        private const string RegistryKeyRrXml18 = "RR-XML-18";
        private const string RegistryKeyRrRpx18 = "RR-RPX-18";
        private const string RegistryKeyRrTxt18 = "RR-TXT-18";

        private const string RegistryKeyRrXml19 = "RR-XML-19";
        private const string RegistryKeyRrRpx19 = "RR-RPX-19";
        private const string RegistryKeyRrTxt19 = "RR-TXT-19";

        private const string RegistryKeyRrXml20 = "RR-XML-20";
        private const string RegistryKeyRrRpx20 = "RR-RPX-20";
        private const string RegistryKeyRrTxt20 = "RR-TXT-20";

        private const string RegistryKeyRrXml21 = "RR-XML-21";
        private const string RegistryKeyRrRpx21 = "RR-RPX-21";
        private const string RegistryKeyRrTxt21 = "RR-TXT-21";

        private const string RegistryKeyRrXml22 = "RR-XML-22";
        private const string RegistryKeyRrRpx22 = "RR-RPX-22";
        private const string RegistryKeyRrTxt22 = "RR-TXT-22";

        private const string RegistryKeyRrXml23 = "RR-XML-23";
        private const string RegistryKeyRrRpx23 = "RR-RPX-23";
        private const string RegistryKeyRrTxt23 = "RR-TXT-23";

        private const string RegistryKeyRrXml24 = "RR-XML-24";
        private const string RegistryKeyRrRpx24 = "RR-RPX-24";
        private const string RegistryKeyRrTxt24 = "RR-TXT-24";

        private const string RegistryKeyRrXml25 = "RR-XML-25";
        private const string RegistryKeyRrRpx25 = "RR-RPX-25";
        private const string RegistryKeyRrTxt25 = "RR-TXT-25";

        private const string RegistryKeyRrXml26 = "RR-XML-26";
        private const string RegistryKeyRrRpx26 = "RR-RPX-26";
        private const string RegistryKeyRrTxt26 = "RR-TXT-26";

        private const string RegistryKeyRrXml27 = "RR-XML-27";
        private const string RegistryKeyRrRpx27 = "RR-RPX-27";
        private const string RegistryKeyRrTxt27 = "RR-TXT-27";

        private const string RegistryKeyRrXml28 = "RR-XML-28";
        private const string RegistryKeyRrRpx28 = "RR-RPX-28";
        private const string RegistryKeyRrTxt28 = "RR-TXT-28";

        private const string RegistryKeyRrXml29 = "RR-XML-29";
        private const string RegistryKeyRrRpx29 = "RR-RPX-29";
        private const string RegistryKeyRrTxt29 = "RR-TXT-29";

        private const string RegistryKeyRrXml30 = "RR-XML-30";
        private const string RegistryKeyRrRpx30 = "RR-RPX-30";
        private const string RegistryKeyRrTxt30 = "RR-TXT-30";

        #endregion

        /// <summary>
        /// Supplies the XML and NST directories that InitData uses to build its default file names.
        /// </summary>
        private readonly RegistryUtilities registryUtilities;
        /// <summary>
        /// Set at the start of InitData, ReadData and WriteData, and read only by GetRunDialogKey.
        /// A private helper called before any of these runs would use the NESTING subkey, because
        /// the field starts as false.
        /// </summary>
        private bool isAtp;

        /// <summary>
        /// Loads nothing from the registry; the caller must call InitData or ReadData before the
        /// data holds settings.
        /// </summary>
        public RegistryContainer(RegistryUtilities registryUtilities, RegistryData registryData)
        {
            this.registryUtilities = registryUtilities;

            // The same RegistryData object may be shared with other code, which then sees every
            // change these methods make.
            RegistryData = registryData;
        }

        /// <summary>
        /// A setter is exposed, so replacing the object redirects all later reads and writes to the
        /// new instance.
        /// </summary>
        public RegistryData RegistryData { get; set; }

        /// <summary>
        /// Resets the in-memory settings to defaults without touching the registry. A following
        /// ReadData overwrites only the values the registry holds, so calling InitData first gives
        /// defaults for anything missing.
        /// </summary>
        public void InitData(bool isAtp)
        {
            this.isAtp = isAtp;

            string xmlDir = registryUtilities.GetXmlDirectory();
            string nstDir = registryUtilities.GetNstDirectory();

            RegistryData.Rd.XMLActive = true;
            // In ATP mode the XML source is cleared right after it is built, so XMLActive is true
            // but its text is empty.
            RegistryData.Rd.XMLText = Utilities.AddPrefixSuffix("Nesting", xmlDir, ".xml");
            if (this.isAtp)
                RegistryData.Rd.XMLText = "";

            RegistryData.Rd.RPXActive = false;
            RegistryData.Rd.RPXText = "";

            RegistryData.Rd.SHTActive = true;
            // The default SHT file name differs by mode, and both are built in the NST directory
            // with an .rpx suffix.
            var title = this.isAtp ? "Default ATP Report" : "Default Nesting Report";
            RegistryData.Rd.SHTText = Utilities.AddPrefixSuffix(title, nstDir, ".rpx");
            
            RegistryData.Rd.PRTActive = false;
            RegistryData.Rd.PRTText = "";

            RegistryData.Rd.SSTActive = false;
            RegistryData.Rd.SSTText = "";

            RegistryData.Rd.USEActive = false;
            RegistryData.Rd.USEText = "";

            // Every margin group defaults to 1.0 on each side and 0.0 for the gutter;
            // GetRunDialogF instead falls back to 1.0 for every margin, the gutter included.
            RegistryData.SHTMargins.Top = 1.0f;
            RegistryData.SHTMargins.Bottom = 1.0f;
            RegistryData.SHTMargins.Left = 1.0f;
            RegistryData.SHTMargins.Right = 1.0f;
            RegistryData.SHTMargins.Gutter = 0.0f;

            RegistryData.PRTMargins.Top = 1.0f;
            RegistryData.PRTMargins.Bottom = 1.0f;
            RegistryData.PRTMargins.Left = 1.0f;
            RegistryData.PRTMargins.Right = 1.0f;
            RegistryData.PRTMargins.Gutter = 0.0f;

            RegistryData.SSTMargins.Top = 1.0f;
            RegistryData.SSTMargins.Bottom = 1.0f;
            RegistryData.SSTMargins.Left = 1.0f;
            RegistryData.SSTMargins.Right = 1.0f;
            RegistryData.SSTMargins.Gutter = 0.0f;

            RegistryData.USEMargins.Top = 1.0f;
            RegistryData.USEMargins.Bottom = 1.0f;
            RegistryData.USEMargins.Left = 1.0f;
            RegistryData.USEMargins.Right = 1.0f;
            RegistryData.USEMargins.Gutter = 0.0f;

            // Same clearing as ClearRr, done here so stale recent lists from an earlier read do
            // not survive a reset.
            RegistryData.Rr.X.Clear();
            RegistryData.Rr.R.Clear();
            RegistryData.Rr.T.Clear();
        }

        /// <summary>
        /// Overlays registry values onto the current RegistryData, then reloads the three recent
        /// lists. Fields whose key fails validation keep the value they had before the call.
        /// </summary>
        public void ReadData(bool isAtp)
        {
            this.isAtp = isAtp;            
            // Each value is read only when ValidateRunDialogRegistry returns true for its name;
            // otherwise the assignment is skipped, not set to a default.
            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyXmlActive))
                RegistryData.Rd.XMLActive = GetRunDialogB(RegistryKeyXmlActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyXmlSource))
                RegistryData.Rd.XMLText = GetRunDialogS(RegistryKeyXmlSource);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyRpxActive))
                RegistryData.Rd.RPXActive = GetRunDialogB(RegistryKeyRpxActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyRpxSource))
                RegistryData.Rd.RPXText = GetRunDialogS(RegistryKeyRpxSource);
            // Whatever the branches above read, RPXActive is false after this line, while RPXText
            // keeps any value read from the registry.
            RegistryData.Rd.RPXActive = false;      // !!! CAN NEVER HAPPEN

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtActive))
                RegistryData.Rd.SHTActive = GetRunDialogB(RegistryKeyShtActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtSource))
                RegistryData.Rd.SHTText = GetRunDialogS(RegistryKeyShtSource);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtActive))
                RegistryData.Rd.PRTActive = GetRunDialogB(RegistryKeyPrtActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtSource))
                RegistryData.Rd.PRTText = GetRunDialogS(RegistryKeyPrtSource);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstActive))
                RegistryData.Rd.SSTActive = GetRunDialogB(RegistryKeySstActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstSource))
                RegistryData.Rd.SSTText = GetRunDialogS(RegistryKeySstSource);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseActive))
                RegistryData.Rd.USEActive = GetRunDialogB(RegistryKeyUseActive);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseSource))
                RegistryData.Rd.USEText = GetRunDialogS(RegistryKeyUseSource);

            // float.Parse throws on a margin that is not a number, which ends ReadData here,
            // leaving the remaining margins and all three lists unread.
            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtTop))
                RegistryData.SHTMargins.Top = GetRunDialogF(RegistryKeyShtTop);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtBottom))
                RegistryData.SHTMargins.Bottom = GetRunDialogF(RegistryKeyShtBottom);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtLeft))
                RegistryData.SHTMargins.Left = GetRunDialogF(RegistryKeyShtLeft);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtRight))
                RegistryData.SHTMargins.Right = GetRunDialogF(RegistryKeyShtRight);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyShtGutter))
                RegistryData.SHTMargins.Gutter = GetRunDialogF(RegistryKeyShtGutter);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtTop))
                RegistryData.PRTMargins.Top = GetRunDialogF(RegistryKeyPrtTop);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtBottom))
                RegistryData.PRTMargins.Bottom = GetRunDialogF(RegistryKeyPrtBottom);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtLeft))
                RegistryData.PRTMargins.Left = GetRunDialogF(RegistryKeyPrtLeft);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtRight))
                RegistryData.PRTMargins.Right = GetRunDialogF(RegistryKeyPrtRight);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyPrtGutter))
                RegistryData.PRTMargins.Gutter = GetRunDialogF(RegistryKeyPrtGutter);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstTop))
                RegistryData.SSTMargins.Top = GetRunDialogF(RegistryKeySstTop);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstBottom))
                RegistryData.SSTMargins.Bottom = GetRunDialogF(RegistryKeySstBottom);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstLeft))
                RegistryData.SSTMargins.Left = GetRunDialogF(RegistryKeySstLeft);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstRight))
                RegistryData.SSTMargins.Right = GetRunDialogF(RegistryKeySstRight);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeySstGutter))
                RegistryData.SSTMargins.Gutter = GetRunDialogF(RegistryKeySstGutter);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseTop))
                RegistryData.USEMargins.Top = GetRunDialogF(RegistryKeyUseTop);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseBottom))
                RegistryData.USEMargins.Bottom = GetRunDialogF(RegistryKeyUseBottom);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseLeft))
                RegistryData.USEMargins.Left = GetRunDialogF(RegistryKeyUseLeft);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseRight))
                RegistryData.USEMargins.Right = GetRunDialogF(RegistryKeyUseRight);

            if (RegistryUtilities.ValidateRunDialogRegistry(RegistryKeyUseGutter))
                RegistryData.USEMargins.Gutter = GetRunDialogF(RegistryKeyUseGutter);

            // The lists are read last, and each clears its list first, so none of them keeps
            // entries from before the call.
            ReadXml();
            ReadRpx();
            ReadTxt();
        }

        /// <summary>
        /// Empties the three recent lists in memory only; the RR registry values stay as they were.
        /// </summary>
        public void ClearRr()
        {
            RegistryData.Rr.X.Clear();
            RegistryData.Rr.R.Clear();
            RegistryData.Rr.T.Clear();
        }

        /// <summary>
        /// Makes the XML list exactly 30 long at least, with every padding slot holding a real
        /// entry. For example, with X = [a, b], FillXml gives [a, b, X, X, ...]; slot 2 copies b,
        /// then slot 3 copies the new slot 2, so all 28 pads become b.
        /// </summary>
        public void PadXmlWithPrevious()
        {
            FillXml();
            // Starts at 1 because slot 0 has no previous entry; if the list was empty, slot 0
            // stays "X" and so do all the others.
            for (int i = 1; i < RegistryData.Rr.X.Count; i++)
            {
                // A length of 1 or less marks a pad or an empty slot, the same test the readers
                // use to end a list.
                if (RegistryData.Rr.X[i].ToString().Length <= 1)
                {
                    // The loop runs forward, so a copied value is itself copied into the next
                    // short slot.
                    RegistryData.Rr.X[i] = RegistryData.Rr.X[i - 1];
                }
            }
        }

        /// <summary>
        /// Reloads the RPX recent list from RR-RPX-01 upward. An entry is kept only when it is
        /// longer than one character, so a stored "X" or empty string ends the list just as a
        /// missing value does.
        /// </summary>
        public void ReadRpx()
        {
            RegistryData.Rr.R.Clear();
            string rr;
            ArrayList list = new ArrayList()
            {
                RegistryKeyRrRpx01, RegistryKeyRrRpx02, RegistryKeyRrRpx03, RegistryKeyRrRpx04,
                RegistryKeyRrRpx05, RegistryKeyRrRpx06, RegistryKeyRrRpx07, RegistryKeyRrRpx08,
                RegistryKeyRrRpx09, RegistryKeyRrRpx10, RegistryKeyRrRpx11, RegistryKeyRrRpx12,
                RegistryKeyRrRpx13, RegistryKeyRrRpx14, RegistryKeyRrRpx15, RegistryKeyRrRpx16,
                RegistryKeyRrRpx17, RegistryKeyRrRpx18, RegistryKeyRrRpx19, RegistryKeyRrRpx20,
                RegistryKeyRrRpx21, RegistryKeyRrRpx22, RegistryKeyRrRpx23, RegistryKeyRrRpx24,
                RegistryKeyRrRpx25, RegistryKeyRrRpx26, RegistryKeyRrRpx27, RegistryKeyRrRpx28,
                RegistryKeyRrRpx29, RegistryKeyRrRpx30
            };

            // The list is capped at 30 entries because only 30 key names exist.
            for (int i = 0; i < list.Count; i++)
            {
                rr = GetReportsS((string)list[i]);
                if (rr != null && rr.Length > 1)
                {
                    RegistryData.Rr.R.Add(rr);
                }
                else
                {
                    // Stops at the first short or missing slot; later slots are never read even if
                    // they hold values.
                    break;
                }
            }
        }

        /// <summary>
        /// Pads the text list to 30 entries with "X". Unlike PadXmlWithPrevious, the pads stay "X",
        /// and a list that is already 30 or longer is left as is.
        /// </summary>
        public void FillTxt()
        {
            while (RegistryData.Rr.T.Count < 30)
                RegistryData.Rr.T.Add("X");
        }

        //WRITE OPERATION
        public void WriteData(bool isAtp)
        {
            // Writes only the run-dialog values; the recent lists in Rr are never written by this
            // class.
            this.isAtp = isAtp;
            // Each pair writes the flag first, then the source text. The bool results of the
            // helpers are discarded, so a failed write does not reach the caller.
            SetRunDialogRegistry(RegistryKeyXmlActive, RegistryData.Rd.XMLActive,
                RegistryKeyXmlSource, RegistryData.Rd.XMLText);

            SetRunDialogRegistry(RegistryKeyRpxActive, RegistryData.Rd.RPXActive,
                RegistryKeyRpxSource, RegistryData.Rd.RPXText);

            SetRunDialogRegistry(RegistryKeyShtActive, RegistryData.Rd.SHTActive,
                RegistryKeyShtSource, RegistryData.Rd.SHTText);

            SetRunDialogRegistry(RegistryKeyPrtActive, RegistryData.Rd.PRTActive,
                RegistryKeyPrtSource, RegistryData.Rd.PRTText);

            SetRunDialogRegistry(RegistryKeySstActive, RegistryData.Rd.SSTActive,
                RegistryKeySstSource, RegistryData.Rd.SSTText);

            SetRunDialogRegistry(RegistryKeyUseActive, RegistryData.Rd.USEActive,
                RegistryKeyUseSource, RegistryData.Rd.USEText);

            // Margins are written one value at a time, and each call opens and closes the subkey
            // again.
            SetRunDialogF(RegistryKeyShtTop, RegistryData.SHTMargins.Top);
            SetRunDialogF(RegistryKeyShtBottom, RegistryData.SHTMargins.Bottom);
            SetRunDialogF(RegistryKeyShtLeft, RegistryData.SHTMargins.Left);
            SetRunDialogF(RegistryKeyShtRight, RegistryData.SHTMargins.Right);
            SetRunDialogF(RegistryKeyShtGutter, RegistryData.SHTMargins.Gutter);

            SetRunDialogF(RegistryKeyPrtTop, RegistryData.PRTMargins.Top);
            SetRunDialogF(RegistryKeyPrtBottom, RegistryData.PRTMargins.Bottom);
            SetRunDialogF(RegistryKeyPrtLeft, RegistryData.PRTMargins.Left);
            SetRunDialogF(RegistryKeyPrtRight, RegistryData.PRTMargins.Right);
            SetRunDialogF(RegistryKeyPrtGutter, RegistryData.PRTMargins.Gutter);

            SetRunDialogF(RegistryKeySstTop, RegistryData.SSTMargins.Top);
            SetRunDialogF(RegistryKeySstBottom, RegistryData.SSTMargins.Bottom);
            SetRunDialogF(RegistryKeySstLeft, RegistryData.SSTMargins.Left);
            SetRunDialogF(RegistryKeySstRight, RegistryData.SSTMargins.Right);
            SetRunDialogF(RegistryKeySstGutter, RegistryData.SSTMargins.Gutter);

            SetRunDialogF(RegistryKeyUseTop, RegistryData.USEMargins.Top);
            SetRunDialogF(RegistryKeyUseBottom, RegistryData.USEMargins.Bottom);
            SetRunDialogF(RegistryKeyUseLeft, RegistryData.USEMargins.Left);
            SetRunDialogF(RegistryKeyUseRight, RegistryData.USEMargins.Right);
            SetRunDialogF(RegistryKeyUseGutter, RegistryData.USEMargins.Gutter);
        }

        private static string GetReportsS(string vkey)
        {
            // Recent report lists come from the base report key, not from the NESTING or ATP
            // subkey. So both report kinds share the same recent lists, whatever isAtp holds.
            // CreateSubKey opens the key or creates it if it is missing, so even a read can leave
            // an empty key behind in the current user's hive.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ActiveReports_Common.DorririaFolders.DorririaReportRegistryKey);
            string text = null;
            try
            {
                // GetValue returns the given default null when the value is absent; a non-string
                // value is turned into text by ToString.
                text = rkey.GetValue(vkey, null)?.ToString();
            }
            catch (Exception)
            {
                // Any read error is reported as null, which the list readers treat as the end of
                // the list.
                text = null;
            }
            finally
            {
                // The null check covers CreateSubKey returning null, in which case GetValue above
                // has already thrown and been caught.
                rkey?.Close();
            }
            return text;
        }

        /// <summary>
        /// Pads the XML list up to 30 entries with "X". Those are the one-character slots
        /// PadXmlWithPrevious later overwrites.
        /// </summary>
        private void FillXml()
        {
            while (RegistryData.Rr.X.Count < 30)
                RegistryData.Rr.X.Add("X");
        }

        /// <summary>
        /// Same walk as ReadRpx over the XML slots. Entries that are null or one character long end
        /// the list, so for example slots 01 to 03 set and slot 04 missing gives three entries.
        /// </summary>
        private void ReadXml()
        {
            RegistryData.Rr.X.Clear();
            string rr;
            ArrayList list = new ArrayList()
            {
                RegistryKeyRrXml01, RegistryKeyRrXml02, RegistryKeyRrXml03, RegistryKeyRrXml04,
                RegistryKeyRrXml05, RegistryKeyRrXml06, RegistryKeyRrXml07, RegistryKeyRrXml08,
                RegistryKeyRrXml09, RegistryKeyRrXml10, RegistryKeyRrXml11, RegistryKeyRrXml12,
                RegistryKeyRrXml13, RegistryKeyRrXml14, RegistryKeyRrXml15, RegistryKeyRrXml16,
                RegistryKeyRrXml17, RegistryKeyRrXml18, RegistryKeyRrXml19, RegistryKeyRrXml20,
                RegistryKeyRrXml21, RegistryKeyRrXml22, RegistryKeyRrXml23, RegistryKeyRrXml24,
                RegistryKeyRrXml25, RegistryKeyRrXml26, RegistryKeyRrXml27, RegistryKeyRrXml28,
                RegistryKeyRrXml29, RegistryKeyRrXml30
            };

            for (int i = 0; i < list.Count; i++)
            {
                rr = GetReportsS((string)list[i]);
                // Length greater than 1 rejects both empty text and the "X" placeholders FillXml
                // writes.
                if (rr != null && rr.Length > 1)
                {
                    RegistryData.Rr.X.Add(rr);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same walk as ReadRpx over the TXT slots, feeding the list FillTxt later pads.
        /// </summary>
        private void ReadTxt()
        {
            RegistryData.Rr.T.Clear();
            string rr;
            ArrayList list = new ArrayList()
            {
                RegistryKeyRrTxt01, RegistryKeyRrTxt02, RegistryKeyRrTxt03, RegistryKeyRrTxt04,
                RegistryKeyRrTxt05, RegistryKeyRrTxt06, RegistryKeyRrTxt07, RegistryKeyRrTxt08,
                RegistryKeyRrTxt09, RegistryKeyRrTxt10, RegistryKeyRrTxt11, RegistryKeyRrTxt12,
                RegistryKeyRrTxt13, RegistryKeyRrTxt14, RegistryKeyRrTxt15, RegistryKeyRrTxt16,
                RegistryKeyRrTxt17, RegistryKeyRrTxt18, RegistryKeyRrTxt19, RegistryKeyRrTxt20,
                RegistryKeyRrTxt21, RegistryKeyRrTxt22, RegistryKeyRrTxt23, RegistryKeyRrTxt24,
                RegistryKeyRrTxt25, RegistryKeyRrTxt26, RegistryKeyRrTxt27, RegistryKeyRrTxt28,
                RegistryKeyRrTxt29, RegistryKeyRrTxt30
            };

            for (int i = 0; i < list.Count; i++)
            {
                rr = GetReportsS((string)list[i]);
                if (rr != null && rr.Length > 1)
                {
                    RegistryData.Rr.T.Add(rr);
                }
                else
                {
                    break;
                }
            }
        }

        //-----Registry run dialog stuff---------
        //Registry access
        private string GetRunDialogKey()
        {
            // Builds the subkey path under the report key; NESTING is the default and ATP replaces
            // it only when isAtp is true.
            var key = ActiveReports_Common.DorririaFolders.DorririaReportRegistryKey;
            var runDialogKey = key + "\\NESTING";
            if (isAtp)
                runDialogKey = key + "\\ATP";

            return runDialogKey;
        }

        /// <summary>
        /// Reads a flag from the current subkey. Only the exact text "1" gives true, so a missing
        /// value, a read error or text such as "true" all give false.
        /// </summary>
        private bool GetRunDialogB(string akey)
        {
            // CreateSubKey opens the key or creates it, so a read can leave an empty subkey
            // behind.
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            string text = null;
            try
            {
                text = rkey.GetValue(akey, null)?.ToString();
            }
            catch (Exception)
            {
                text = null;
            }
            finally
            {
                rkey?.Close();
            }
            
            // Matches SetRunDialogB, which writes "1" for true and "0" for false, so flags
            // round-trip.
            return (text != null && text.Equals("1"));
        }

        /// <summary>
        /// Reads a margin from the current subkey. A missing value or read error gives 1.0f, while
        /// text that is present but not a number throws from float.Parse.
        /// </summary>
        private float GetRunDialogF(string akey)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            string text = null;
            try
            {
                text = rkey.GetValue(akey, null)?.ToString();
            }
            catch (Exception)
            {
                text = null;
            }
            finally
            {
                rkey?.Close();
            }
            
            // float.Parse throws on text that is not a number. Margins are read and written in the
            // invariant culture, so they round-trip whatever the user's culture.
            if (text != null)
                return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            
            // Fallback for absent values; for a gutter this differs from the 0.0f that InitData
            // sets.
            return 1.0f;
        }

        /// <summary>
        /// Reads a text value from the current subkey; absence or any read error gives null, which
        /// the caller then stores as is.
        /// </summary>
        private string GetRunDialogS(string vkey)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            string text = null;
            try
            {
                text = rkey.GetValue(vkey, null)?.ToString();
            }
            catch (Exception)
            {
                text = null;
            }
            finally
            {
                rkey?.Close();
            }

            // Null is returned unchanged, so ReadData can set a source text to null when
            // validation passes but the read fails.
            return text;
        }

        /// <summary>
        /// Writes a flag as the text "1" or "0" rather than a number, which is the form
        /// GetRunDialogB compares against.
        /// </summary>
        private bool SetRunDialogB(string akey, bool active)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            string value = active ? "1" : "0";
            bool ok = true;
            try
            {
                rkey.SetValue(akey, value);
            }
            catch (Exception)
            {
                // Any failure, including a null key from CreateSubKey, is reported only through
                // the false result.
                ok = false;
            }
            finally
            {
                rkey?.Close();
            }

            return ok;
        }

        /// <summary>
        /// Writes a margin as invariant text so GetRunDialogF can parse it back the same way in any
        /// culture.
        /// </summary>
        private bool SetRunDialogF(string akey, float value)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            // A margin is stored as text in the invariant culture, for example 1.5f becomes "1.5".
            string text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // False is returned on any write failure, including a null key from CreateSubKey.
            bool ok = true;
            try
            {
                rkey.SetValue(akey, text);
            }
            catch (Exception)
            {
                ok = false;
            }
            finally
            {
                rkey?.Close();
            }

            return ok;
        }

        /// <summary>
        /// Writes a text value under the current subkey. RegistryKey.SetValue throws on a null
        /// value; that is caught here and reported as false.
        /// </summary>
        private bool SetRunDialogS(string vkey, string value)
        {
            Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRunDialogKey());
            bool ok = true;
            try
            {
                // The value is stored as a string value, so GetRunDialogS reads back the same
                // text.
                rkey.SetValue(vkey, value);
            }
            catch (Exception)
            {
                ok = false;
            }
            finally
            {
                rkey?.Close();
            }

            return ok;
        }

        /// <summary>
        /// Writes one -Active and -Source pair. Both writes are always attempted, even when the
        /// first fails.
        /// </summary>
        private void SetRunDialogRegistry(string akey, bool active,
            string vkey, string value)
        {
            SetRunDialogB(akey, active);
            SetRunDialogS(vkey, value);
        }
    }

    /// <summary>
    /// Holds one set of run settings in memory: the recent lists, the flags and source texts, and
    /// four margin groups keyed by the same prefixes as the registry values.
    /// </summary>
    public class RegistryData
    {
        /// <summary>
        /// Every property starts with its own new instance, so none is null unless a caller assigns
        /// null.
        /// </summary>
        public RegistryRunData Rr { get; set; } = new RegistryRunData();

        public RunDialogData Rd { get; set; } = new RunDialogData();

        public MarginData SHTMargins { get; set; } = new MarginData();

        public MarginData PRTMargins { get; set; } = new MarginData();

        public MarginData SSTMargins { get; set; } = new MarginData();

        public MarginData USEMargins { get; set; } = new MarginData();
    }
}
