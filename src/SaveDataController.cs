/*
 * Keeps the SaveData field in step with one binary file in the persistent data path: Save writes
 * it, Load reads it back, Delete and DoesASaveFileExist act on the file; each method builds the
 * same path itself.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveDataController : MonoBehaviour
{
    // I copy the current data i have in unity into my save data
    public SaveData MySaveDataInUnity;

    // I save
    public void Save()
    {
        BinaryFormatter binary = new BinaryFormatter();
        // File.Create overwrites any earlier save, so only the latest data is kept.
        FileStream file = File.Create(Application.persistentDataPath + "/mole.man");

        binary.Serialize(file, MySaveDataInUnity);
        file.Close();
    }

    // I load
    public void Load()
    {
        // With no file, Load returns and the field keeps whatever it held before.
        if(File.Exists(Application.persistentDataPath + "/mole.man"))
        {
            BinaryFormatter binary = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/mole.man", FileMode.Open);

            MySaveDataInUnity = (SaveData)binary.Deserialize(file);

            file.Close();
        }
    }

    public void Delete()
    {
        if (File.Exists(Application.persistentDataPath + "/mole.man"))

        {

            File.Delete(Application.persistentDataPath + "/mole.man");

        }
    }

    public bool DoesASaveFileExist()
    {
       

        if (File.Exists(Application.persistentDataPath + "/mole.man"))
        {
            return true;
        }

        return false;
    }
}
