/*
 * Plain data holders with public fields and no behavior. RegDATA groups one RegistryRunData, one
 * RunDialogData and four MarginDATA instances. Each of these is created with its owner, so none is
 * null unless reassigned.
 */
using Microsoft.Win32;
using System.Collections;
using ActiveReports_Common;

namespace ActiveReports_Viewer.Classes
{
	public class RegDATA
	{
		public RegistryRunData rr = new RegistryRunData();
		public RunDialogData rd = new RunDialogData();
		public MarginDATA SHT_Margins=new MarginDATA();
		public MarginDATA PRT_Margins=new MarginDATA();
		public MarginDATA SST_Margins=new MarginDATA();
		public MarginDATA USE_Margins=new MarginDATA();

	}
	public class RegistryRunData
	{
		/// <summary>
		/// Untyped ArrayLists, so items are stored as object and must be cast when read.
		/// </summary>
		public ArrayList X = new ArrayList();
		public ArrayList R = new ArrayList();
		public ArrayList T = new ArrayList();
	}
	public class RunDialogData
	{
		public bool XMLActive;
		public bool RPXActive;
		public bool SHTActive;
		public bool PRTActive;
		public bool SSTActive;
		public bool USEActive;		
		public	string XMLText="";
		public string RPXText="";
		public string SHTText="";
		public string PRTText="";
		public string SSTText="";
		public string USEText="";
	}
	public class MarginDATA
	{
		/// <summary>
		/// Each side defaults to 1.0, while gutter defaults to 0.
		/// </summary>
		public float top=1.0f;
		public float bottom=1.0f;
		public float left=1.0f;
		public float right=1.0f;
		public float gutter;
	}
}
