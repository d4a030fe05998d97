/*
 * Saves and loads an array of CardInfoStruct as XML at the path given to the constructor, with
 * XmlSerializer handling the whole array in one call.
 */
using System.Xml.Serialization;
using System.IO;


namespace NorteVex.GUI.PCICard
{
	public class CardInfoXMLFile
	{
		private string filename;

		public CardInfoXMLFile(string fn)
		{
			filename = fn;
		}

		public void SaveCardInfoXMLfile(CardInfoStruct[] CardInfoData)
		{
			XmlSerializer serializer = 
				new XmlSerializer(typeof(CardInfoStruct[]));
			FileStream fs = 
				new FileStream(filename, FileMode.Create);
			serializer.Serialize(fs, CardInfoData);
			fs.Close();
		}

		public CardInfoStruct[] LoadCardInfoXMLfile()
		{
			if (File.Exists(filename))
			{
				// CardInfoをデシリアライズする 
				XmlSerializer serializer = 
					new XmlSerializer(typeof(CardInfoStruct[]));
				FileStream fs = 
					new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				object cardInfo = serializer.Deserialize(fs);
				fs.Close();
				return (CardInfoStruct[])cardInfo;
			}
			else
			{
				// If the file is missing, callers get one entry whose BaseCode is 0 and whose
				// arrays and strings are null, because Reset is not called.
				CardInfoStruct[] cinf = new CardInfoStruct[1];
				cinf[0].BaseCode = 0;
				return cinf;
			}
		}
	}
}
