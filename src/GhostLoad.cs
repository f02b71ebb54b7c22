/*
 * After a delay counted in Update, checks once whether resources.assets sits under OrgPathURL. If
 * it is missing, it extracts resources.zip into a folder under zipPathURL, moves the extracted
 * resources.assets up to OrgPathURL and removes the folder. It then calls
 * xdBattleSceneLeader.inst.goBackMainScene whichever branch ran. openMain latches so the block
 * runs only once.
 */
using UnityEngine;
public class GhostLoad : MonoBehaviour
{
    private bool openMain = false;
    private float fStartAge = 0.0f;
    /// <summary>
    /// Delay in seconds; the comparison is strict, so at 60 fps about 121 frames of deltaTime pass
    /// before fStartAge exceeds 2.0.
    /// </summary>
    private float fStartTime = 2.0f;
    public static readonly string zipPathURL = "jar:file://" + Application.dataPath + "!/assets/";
	public static readonly string OrgPathURL = "jar:file://" + Application.dataPath + "/";
    void Awake()
    {
        openMain = false;
    }
    // Use this for initialization
    void Start()
	{
	}

    // Update is called once per frame
    void Update()
    {
        if (openMain == false)
        {
            fStartAge += Time.deltaTime;
            if (fStartAge > fStartTime)
            {
				if (isFileExist (OrgPathURL,"resources.assets"))
				{
					Debug.LogError ("首先检查有无resources文件2"+OrgPathURL);
				}
				else
				{
					Debug.LogError ("copyZipFile()::__");
					copyZipFile ("resources");


					if(isFileExist(zipPathURL,"resources.zip"))
					{
						Debug.LogError ("deleteZipFile()::__");
						deleteFile (zipPathURL,"sharedassets0.zip");
					}
				}
					
                // Reached whether or not extraction ran or succeeded, because copyZipFile catches
                // its own exceptions.
                xdBattleSceneLeader.inst.goBackMainScene();
                openMain = true;
            }
        }
    }

	void copyZipFile(string fileName)
    {
        string zipfilePath = zipPathURL + fileName + ".zip";

		string exportLocation = zipPathURL  + fileName;
		string exportLocation2 = exportLocation + "//"+fileName+".assets";
		string exportLocation3 = OrgPathURL+fileName+".assets";
		Debug.LogError ("zipfilePath::__"+zipfilePath);
		Debug.LogError ("exportLocation::__"+exportLocation);

		Debug.LogError ("exportLocation2::__"+exportLocation2);
		Debug.LogError ("exportLocation3::__"+exportLocation3);
		try
		{
			// Any exception from Unzip, Move or Delete is swallowed by the catch below, so Update
			// still proceeds.
			ZipUtil.Unzip(zipfilePath, exportLocation); 
			if(System.IO.File.Exists(exportLocation2))
			{
				// Moves the extracted file only if extraction produced it; File.Move throws when
				// the destination already exists, which lands in the catch.
				System.IO.File.Move(exportLocation2,exportLocation3);
			}
			// Recursive delete removes the temporary extraction folder with any remaining
			// contents.
			System.IO.Directory.Delete (exportLocation, true);

		}catch
		{
			Debug.LogError ("解压缩出现异常。。。。222");
		}

    }
	/// <summary>
	/// Plain concatenation, so path must already end with a separator, as both URL fields do.
	/// </summary>
	bool isFileExist(string path,string name)
	{
		string filePath = path+ name;
		return System.IO.File.Exists(filePath);
	}
	void deleteFile(string path ,string name)
	{
		string zipfilePath = path + name ;
		System.IO.File.Delete(zipfilePath);
	}
}
