using Microsoft.Win32;
using System.Collections;
using ActiveReports_Common;

namespace ActiveReports_Viewer.Classes
{
	public class RegDATA
	{
		public RegRunDATA rr = new RegRunDATA();
		public RunDlgDATA rd = new RunDlgDATA();
		public MarginDATA SHT_Margins=new MarginDATA();
		public MarginDATA PRT_Margins=new MarginDATA();
		public MarginDATA SST_Margins=new MarginDATA();
		public MarginDATA USE_Margins=new MarginDATA();

	}
	public class RegRunDATA
	{
		public ArrayList x = new ArrayList();
		public ArrayList r = new ArrayList();
		public ArrayList t = new ArrayList();
	}
	public class RunDlgDATA
	{
		public bool XML_Active;
		public bool RPX_Active;
		public bool SHT_Active;
		public bool PRT_Active;
		public bool SST_Active;
		public bool USE_Active;		
		public	string XML_Text="";
		public string RPX_Text="";
		public string SHT_Text="";
		public string PRT_Text="";
		public string SST_Text="";
		public string USE_Text="";
	}
	public class MarginDATA
	{
		public float top=1.0f;
		public float bottom=1.0f;
		public float left=1.0f;
		public float right=1.0f;
		public float gutter;
	}
}
