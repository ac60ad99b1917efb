/*
 * Keeps one persistent controller that holds coins, the music flag and level unlock flags, and
 * stores them in gamedata.dat under the persistent data path using BinaryFormatter. On Awake, the
 * first instance claims the static instance slot and survives scene loads, while a later copy
 * destroys its own object. Loading then runs. If nothing reads back, or the saved flag marks a
 * first run, the controller seeds defaults, saves and reloads. Otherwise it copies the saved
 * values into its public fields. Callers change those fields and then call save(), which copies
 * them into data before writing.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

public class gamecontroller : MonoBehaviour
{
    public int currentlevel=-1;

    public static gamecontroller instance;
    gamedata data;
    public bool ismusicon;
    public bool isGameStartedforFirsttime;
    public int coins;
    public bool[] levels;
    private void Awake()
    {
       
            makesingleton();
            InitializeGameVariables();
        
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void makesingleton()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
                return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
      

   
    }
    void InitializeGameVariables()
    {
        load();
        // data stays null when the file is missing or cannot be read, because load() swallows
        // every exception.
        if (data != null)
        {
            isGameStartedforFirsttime = data.getisGameStartedforFirsttime();
        }
        else
        {
            isGameStartedforFirsttime = true;
        }

        if (isGameStartedforFirsttime)
        {
            coins = 100;
            // The flag is cleared before saving, so the next launch takes the else branch.
            isGameStartedforFirsttime = false;
            // Ten levels exist, and only index 0 starts unlocked.
            levels = new bool[10];
            ismusicon = true;

            levels[0]=true;
            for (int i = 1; i < levels.Length; i++)
            {
                levels[i] = false;
            }

            

            data = new gamedata();
            data.setcoins(coins);
            data.setisGameStartedforFirsttime(isGameStartedforFirsttime);
            data.setlevels(levels);
            data.setismusicon(ismusicon);

            // The reload replaces data with the deserialized copy if reading succeeds; otherwise
            // the freshly built object is kept.
            save();
            load();
        }
        else
        {
            // data is non-null here, because a null data forces the first-run branch.
            coins = data.getcoins();
            levels = data.getlevels();
            isGameStartedforFirsttime = data.getisGameStartedforFirsttime();
            ismusicon = data.getismusicon();
        }
    

    }
    public void save()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            file = File.Create(Application.persistentDataPath + "/gamedata.dat");
            // File.Create has already created or truncated the file before this check runs.
            if (data != null)
            {
                data.setcoins(coins);
                data.setlevels(levels);
                data.setisGameStartedforFirsttime(isGameStartedforFirsttime);
                data.setismusicon(ismusicon);
                bf.Serialize(file, data);
            }
           

        }
        catch (Exception e)
        {
            // Errors are dropped silently, and finally still closes the stream.
            return;
        }
        finally
        {
            if (file!= null)
            {
                file.Close();
            }
        }

    }
    public void load()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder limits which types deserialization may create.
            bf.Binder = new gamedatabinder();
            file = File.Open(Application.persistentDataPath + "/gamedata.dat", FileMode.Open);
            data = (gamedata)bf.Deserialize(file);
         
          


        }
        catch (Exception e)
        {
            return;
        }
        finally
        {
            if (file != null)
            {
                file.Close();
            }
        }
    }

}
[Serializable]
class gamedata
{
    bool isGameStartedforFirsttime;
    int coins;
    /// <summary>
    /// ismusicon is public, while the other fields are reachable only through the accessors.
    /// </summary>
    public bool ismusicon;
    bool[] levels;
    public void setisGameStartedforFirsttime(bool isGameStartedforFirsttime)
    {
        this.isGameStartedforFirsttime = isGameStartedforFirsttime;
    }
    public void setismusicon(bool ismusicon)
    {
        this.ismusicon = ismusicon;
    }
    public bool getismusicon()
    {
        return this.ismusicon;
    }
    public bool getisGameStartedforFirsttime()
    {
        return this.isGameStartedforFirsttime;
    }
    public void setcoins(int coins)
    {
        this.coins = coins;
    }
    public int getcoins()
    {
        return this.coins;
    }
    public void setlevels(bool[] levels)
    {
        // Stores the caller's array reference, so later edits to the controller's levels show up
        // here.
        this.levels = levels;
    }
    public bool[] getlevels()
    {
        return this.levels;
    }
}
// only lets the save file's own types be read back
sealed class gamedatabinder : SerializationBinder
{
    /// <summary>
    /// Only typeName is compared; assemblyName is ignored.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(gamedata).FullName)
        {
            return typeof(gamedata);
        }
        // bool[] must be allowed because the levels field is serialized as one.
        if (typeName == typeof(bool[]).FullName)
        {
            return typeof(bool[]);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
