/*
 * Manages the weapon pieces panel for one gun and caches the Items rows whose type column equals
 * 2, queried when the shared instance is created. LoadUI records the gun and either updates an
 * open panel or starts one load. LoadPiece keeps the loaded view only if the panel is still wanted
 * and none is held yet; otherwise it closes the new view at once.
 */
using System.Collections.Generic;

public class PieceMgr
{
    private static PieceMgr instance;
    private UIPiece piece;
    private GunData curGun;
    private  bool isExist = false;


    List<Items> AllPieces;

    public static PieceMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PieceMgr();
                instance.Init();
            }

            return instance;
        }
    }

    void Init()
    {
        if (AllPieces == null)
        {
            AllPieces = GetAllPiece();
        }
    }

    /// <summary>
    /// Runs the query again on every call and replaces the cached list with the result.
    /// </summary>
    public List<Items> GetAllPiece()
    {
        string str = string.Format("select * from {0} where type = {1}", Items.tableName, 2);
        AllPieces = ConfigDataHelper.Query<Items>(str);
        return AllPieces;
    }


    public void LoadUI(GunData gun)
    {
        curGun = gun;
        if (isExist)
        {
            if (piece == null)
            {
                return;
            }
            piece.gameObject.SetActive(true);
            piece.SetCurGunData(gun);
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Pieces", LoadPiece);
    }

    private void LoadPiece(UIBase obj)
    {
        UIPiece loaded = obj as UIPiece;
        // Handles a Close made while loading (isExist is false) and a second view arriving when
        // one is already held.
        if (!isExist || piece != null)
        {
            loaded.Close(20f);
            return;
        }
        piece = loaded;
        piece.SetCurGunData(curGun);
    }

    public void Close()
    {
        if(piece!=null)
        {
            piece.Close(20f);
            piece = null;
            // Dropping the instance makes the next access query the piece rows again.
            instance = null;
        }
        isExist = false;
    }

}
