/*
 * Writes a SaveContainer to XML under Application.persistentDataPath, reads it back, and checks
 * whether a file has content. Save and Load build the serializer from the same root type and
 * extra-type list, so reading works only while that list matches what was written. The name gets
 * "/" prepended and ".xml" appended.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

public class SaveLoadXML : MonoBehaviour
{
    /// <summary>
    /// These extra types let fields declared with a base type hold subclasses. Serializing a
    /// subclass the serializer was not told about makes it throw InvalidOperationException.
    /// </summary>
    public static Type[] type = new Type[] {

        typeof(Weapon), typeof(MeleeWeapon), typeof(Pistol), typeof(Rifle), typeof(Shotgun), typeof(BaseAttribute), typeof(SD_Attribute), typeof(AttributeMinMax), typeof(PistolMun), typeof(ShrotMun), typeof(RifleMun),
        typeof(ZombieResource), typeof(ZombieCamp), typeof(QuestManager), typeof(SimpleStoryManager), typeof(Item), typeof(ItemStack), typeof(Snack), typeof(CraftingPiece), typeof(SpecialPiece),
        typeof(WeaponPiece), typeof(AmmoPiece), typeof(GearPiece), typeof(TrapMun), typeof(MedicalMun), typeof(Armor), typeof(Syringe), typeof(ConsumableStack), typeof(UpgradeKit), typeof(KitPiece),

        typeof(AmbulanceProcess), typeof(AmbulanceQuestProcess), typeof(CarProcess), typeof(CivManProcess), typeof(CivWomanProcess), typeof(DinerProcess), typeof(DinerQuestProcess), typeof(SmugglerProcess), typeof(SupermarketProcess)
        , typeof(Survivors1Process), typeof(TreasureCarQuestProcess), typeof(TreasureProcess), typeof(VanProcess), typeof(BerryProcess), typeof(DeerProcess), typeof(DogProcess), typeof(ForestCaveProcess), typeof(BunkerProcess)
        , typeof(ShedProcess), typeof(PlaneProcess), typeof(PoliceProcess), typeof(CaveProcess), typeof(BoyProcess), typeof(CorpseProcess), typeof(PunkScoutProcess), typeof(SeaProcess), typeof(ForestCampProcess), typeof(ForestCampingProcess), 
        typeof(HighwayHordeProcess), typeof(SchoolbusProcess), typeof(LkwProcess), typeof(BusProcess), typeof(MilitaryLkwProcess), typeof(MilitaryProcess), typeof(MilitaryCampProcess), typeof(MilitaryGuardProcess), typeof(PrisonBusProcess),typeof(ChurchProcess),

        typeof(ClassUpgrade), typeof(StatUpgrade), typeof(LevelUpgrade), typeof(ItemUpgrade)

     };
    
    /// <summary>
    /// FileMode.Create truncates any existing file of that name, so a save always replaces the
    /// slot. UnicodeEncoding writes the text as UTF-16.
    /// </summary>
    public static void Save(SaveContainer save, string filename)
    {
        //How we want our Xml to look
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() {
            Indent = true,
            IndentChars = "\t",
            NewLineOnAttributes = true,
            Encoding = new System.Text.UnicodeEncoding()
        };

        //The structure of our Xml to be created
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(SaveContainer), type);

        //The path to where we wish to save our .xml file to 
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filename + ".xml", FileMode.Create);
        XmlWriter xmlWriter = null;
        try
        {
            //Prepare to save our XmlFile
            xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings);
            xmlWriter.WriteStartDocument();
            //Write the file
            xmlSerializer.Serialize(xmlWriter, save);
            //Prepare XmlFile to be ended
            xmlWriter.WriteEndDocument();
        }
        finally
        {
            //Close the file
            if (xmlWriter != null)
                xmlWriter.Close();
            // The writer is closed first so its buffered output is flushed into the stream before the
            // stream itself closes.
            fileStream.Close();
        }
    }

    /// <summary>
    /// Returns true and fills conti when deserialization succeeds. On the four exception types
    /// caught below it returns false with conti null. Any other exception reaches the caller.
    /// </summary>
    public static bool Load(string filename, out SaveContainer conti)
    {
        bool output = true;
        conti = null;
        FileStream fileStream = null;
        // These are declared outside the try so finally can release whatever was opened before a
        // failure.
        XmlReader xmlReader = null;
        try
        {
            //The path to where we wish to save our .xml file from
            fileStream = new FileStream(Application.persistentDataPath + "/" + filename + ".xml", FileMode.Open);

            //The structure of the Xml to be read
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SaveContainer), type);

            //Prepare to read our XmlFile
            xmlReader = XmlReader.Create(fileStream);

            //Read our Xmlfile and assign values
            conti = (SaveContainer)xmlSerializer.Deserialize(xmlReader);

            //Close the file
            xmlReader.Close();
            fileStream.Close();
        }
        catch (FileNotFoundException)
        {
            output = false;
        }
        catch (FileLoadException)
        {
            output = false;
        }
        catch (XmlException)
        {
            output = false;
        }
        catch (InvalidOperationException)
        {
            // XmlSerializer wraps an error in the document (a cut file) in this exception.
            output = false;
        }
        finally
        {
            // This runs on every path. On success both were already closed, and closing again has
            // no further effect.
            if (xmlReader != null)
                xmlReader.Close();
            if (fileStream != null)
                fileStream.Close();
        }
        return output;
    }

    /// <summary>
    /// Returns true only for a non-empty file. The file must exist, because FileMode.Open throws
    /// FileNotFoundException otherwise and nothing here catches it.
    /// </summary>
    public static bool CheckFile(string filename)
    {
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + filename + ".xml", FileMode.Open);

        if (fileStream.Length > 0)
        {
            fileStream.Close();
            return true;
        }
        else
        {
            fileStream.Close();
            return false;
        }
    }
}
