/*
 * Builds and rebuilds character models from asset bundles. A coroutine first loads an element
 * database and four per-camp base model bundles into static fields. UpdateModel then instantiates
 * the base model for a camp number and attaches dressing components with the matching equipment
 * elements, and UpdateEquipModel merges the elements' skinned meshes, materials and bones onto a
 * root renderer. Each equipment source (bag, server player records, battle, PVP and ranking data)
 * is turned into an EquipModelId, passed through CorrectModelId for defaults, and handed to
 * UpdateModel; scene players then go through CreateSceneModel, which either registers a new player
 * or replaces and destroys an existing one. Buff effects live as a list on DressInfor and are
 * re-spawned on each newly built model, and the loading must have finished, signalled by the
 * DoStart callback, before any model is built.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

/// <summary>
/// Acts as a scene singleton through Awake, OnDestroy and Instance(). The loaded bundles and
/// element list are static, so they outlive this component and are shared by every instance of it.
/// </summary>
public class DressUp_Mgr : MonoBehaviour {

    /// <summary>
    /// Equipment elements read from the database bundle. LoadBaseDressRes fills it once, only while
    /// it is empty, and GetElements searches it by name, so element lookups find nothing until that
    /// loading has run.
    /// </summary>
    public static List<EquipElement> Equips = new List<EquipElement>();

    /// <summary>
    /// Element database bundle request; its main asset is read as an EquipElementScriptObj to fill
    /// Equips.
    /// </summary>
    public static WWW database;
    /// <summary>
    /// Base model bundles, one per camp number used by UpdateModel: 1 shaolin, 2 baihua, 3 penglai,
    /// 4 zhongnan. LoadBaseDressRes fetches a bundle only while its field is null, so once set it
    /// is not requested again by that coroutine.
    /// </summary>
    public static WWW www_shaolin          = null;
    public static WWW www_penglai          = null;
    public static WWW www_baihua           = null;
    public static WWW www_zhongnan         = null;

    /// <summary>
    /// Set only by SetAllDataReady, which LoadEquipDressRes calls after every element's assets are
    /// loaded; nothing in this class resets it to false.
    /// </summary>
    public static bool allDataReady = false;

    public static bool GetAllDataReady(){   return allDataReady;    }
    public static void SetAllDataReady() {  allDataReady = true;    }

    public static string AssetbundleBaseURL {
        get {
            return "file:///" + AutoUpdate.assertFilePath;
        }
    }

    /// <summary>
    /// Instantiates the base model's main asset for camp number clamp (1 to 4). Any other value
    /// leaves the object null, logs a message and returns null. On success it attaches
    /// Player_AnimSpeed and DressInfor carrying clamp and the first five ids, plus a DressListen
    /// initialised with the elements named after those ids. Model_Ids therefore needs at least five
    /// entries.
    /// </summary>
    public GameObject UpdateModel(int clamp, int[] Model_Ids) {
        GameObject RobotJunkObj = null;
        switch (clamp) {
            case 1:
                RobotJunkObj = (GameObject)Instantiate(www_shaolin.assetBundle.mainAsset);
                break;
            case 2:
                RobotJunkObj = (GameObject)Instantiate(www_baihua.assetBundle.mainAsset);
                break;
            case 3:
                RobotJunkObj = (GameObject)Instantiate(www_penglai.assetBundle.mainAsset);
                break;
            case 4:
                RobotJunkObj = (GameObject)Instantiate(www_zhongnan.assetBundle.mainAsset);
                break;

        }
        if (null == RobotJunkObj) {
            Debug.Log("无法创建角色的骨骼模型");
            return null;
        }

        Player_AnimSpeed PAS = RobotJunkObj.AddComponent<Player_AnimSpeed>();
        PAS.clamp = clamp;

        DressInfor di = RobotJunkObj.AddComponent<DressInfor>();
        di.clamp = clamp;
        // equipModelId is what UpdateSceneSelfEquipedModel and UpdateSceneOtherEquipdModel compare
        // the newly corrected ids against, so they can skip a rebuild when nothing visible
        // changed.
        di.equipModelId = new EquipModelId(Model_Ids[0], Model_Ids[1], Model_Ids[2], Model_Ids[3], Model_Ids[4]);

        DressListen DRobotJunkObj = RobotJunkObj.AddComponent<DressListen>();
        // GetElements keeps the id order and skips ids that have no element of that name. Slots
        // left at -1 add nothing unless an element is literally named "-1".
        DRobotJunkObj.InitQuips(GetElements(Model_Ids));

        return RobotJunkObj;
    }

    /// <summary>
    /// Merges every element's skinned mesh into one mesh on root's SkinnedMeshRenderer. Each
    /// submesh becomes one CombineInstance, materials are appended in the same order, and bones are
    /// found by name among root's transforms. Each element's source renderer object is destroyed
    /// and its bundle unloaded afterwards, so the element then relies on the assets already cached
    /// in its request fields.
    /// </summary>
    public void UpdateEquipModel(GameObject root, int camp, EquipElement[] selfElements) {
        List<CombineInstance> combines = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        List<Transform> bones = new List<Transform>();
        Transform[] Transforms = null;
        if (null != root) {
            // GetComponentsInChildren returns root itself plus its active descendants only, so the
            // bone search below cannot find bones under inactive objects.
            Transforms = root.GetComponentsInChildren<Transform>();
        }

        for (int i = 0; i < selfElements.Length; i++) {
            EquipElement Ce = selfElements[i];

            // Assets are loaded lazily from the element's bundle and cached on the element. A
            // later dressing reuses the cached objects instead of reading the bundle, which is
            // unloaded at the end of this loop.
            if (null == Ce.gameObjectRequestObj) {
                Ce.gameObjectRequestObj = Ce.QjAssetbundle.assetBundle.Load("rendererobject", typeof(GameObject));
            }
            if (null == Ce.materialRequestObj) {
                Ce.materialRequestObj = Ce.QjAssetbundle.assetBundle.Load(Ce.materialName, typeof(Material));
            }
            if (null == Ce.boneNameRequestObj) {
                Ce.boneNameRequestObj = Ce.QjAssetbundle.assetBundle.Load("bonenames", typeof(StringScriptObj));
            }
            
            SkinnedMeshRenderer SMR = Ce.GetSkinnedMeshRenderer();
            // Materials are appended per element in renderer order. Since there is one
            // CombineInstance per submesh and submeshes are not merged, material n lines up with
            // submesh n of the combined mesh.
            materials.AddRange(SMR.materials);


            //设置mesh的CombineInstance，Mesh为装备模型的，Transform为无装备的骨骼模型root的.....
            for (int j = 0; j < SMR.sharedMesh.subMeshCount; ++j) {
                // No transform is set because useMatrices is false in the combine below, so
                // vertices keep the element mesh's own space.
                CombineInstance ci = new CombineInstance();
                ci.mesh = SMR.sharedMesh;
                ci.subMeshIndex = j;
                combines.Add(ci);
            }

            //通过Transforms，遍历后将虚拟骨骼缓存到bones
            List<string> BoneNames = Ce.GetBoneNames();
            // For each bone name, the first transform with exactly that name is taken. The bones
            // array therefore follows the elements' name lists in order, which is the same order
            // their meshes are combined in. A name with no match adds no bone.
            foreach (string BoneName in BoneNames) {
                
                foreach (Transform tr in Transforms) {
                    if (null != tr) {
                        if (tr.name != BoneName) {
                            continue;
                        }
                        bones.Add(tr);
                        break;
                    }
                }

            }


            // The renderer's object is removed once its mesh, materials and bones have been
            // collected. Unload(false) releases the bundle but keeps the assets already loaded
            // from it.
            GameObject.Destroy(SMR.gameObject);
            Ce.QjAssetbundle.assetBundle.Unload(false);
        }

        //让root节点的SkinnedMeshRenderer 组件，得到装备模型的Mesh 和虚拟骨骼
        if (null != root) {
            // A fresh Mesh is assigned before combining, so the base model's shared mesh asset is
            // not written to.
            SkinnedMeshRenderer RootSMR = root.GetComponent<SkinnedMeshRenderer>();
 
            RootSMR.sharedMesh = new Mesh();
            // mergeSubMeshes false keeps one submesh per CombineInstance so the materials array
            // still matches; useMatrices false combines vertices as they are.
            RootSMR.sharedMesh.CombineMeshes(combines.ToArray(), false, false);
            RootSMR.bones = bones.ToArray();
            RootSMR.materials = materials.ToArray();
        }
    }




//--------以下为逻辑代码---------
    //运行方式，默认查找共有数据库，预加载基础体。非共有数据库的装备在走进场景触发 或者 进入装备界面触发

	private static DressUp_Mgr mInstance;
    /// <summary>
    /// Registers this component as the instance Instance() returns. OnDestroy clears it, so
    /// Instance() gives null once the manager is destroyed.
    /// </summary>
    void Awake() {
        mInstance = this;
    }

    void OnDestroy() {
        mInstance = null;
    }
    
    public static DressUp_Mgr Instance() { return mInstance; }

    /// <summary>
    /// Callback passed to DoStart and invoked at the end of LoadBaseDressRes.
    /// </summary>
    private LoadDressOver loadOver;

    /// <summary>
    /// Stores the callback that LoadBaseDressRes invokes once the database and base model bundles
    /// are in place. Callers should build models only after it fires.
    /// </summary>
    public void DoStart( LoadDressOver loadOver ) {
        this.loadOver = loadOver;
        StartCoroutine( LoadBaseDressRes() );
    }
    
    /// <summary>
    /// Fetches the database and then the four base bundles one after another, waiting on each with
    /// yield. A field that is already set is skipped, so a later DoStart only waits for what is
    /// missing and then calls its callback again.
    /// </summary>
    private IEnumerator LoadBaseDressRes() {
        if (database == null) {
            database = new WWW(AssetbundleBaseURL + "/AllElementDatabase.assetbundle");
            yield return database;
        }
        if (www_shaolin == null) {
            www_shaolin = new WWW(AssetbundleBaseURL + "/shaolin_modelbase.assetbundle");
            yield return www_shaolin;
        }
        if (www_baihua == null) {
            www_baihua = new WWW(AssetbundleBaseURL + "/baihua_modelbase.assetbundle");
            yield return www_baihua;
        }
        if (www_penglai == null) {
            www_penglai = new WWW(AssetbundleBaseURL + "/penglai_modelbase.assetbundle");
            yield return www_penglai;
        }
        if (www_zhongnan == null) {
            www_zhongnan = new WWW(AssetbundleBaseURL + "/zhongnan_modelbase.assetbundle");
            yield return www_zhongnan;
        }

       
        // Equips is filled only while it is empty, so repeated runs do not add the elements twice.
        if (Equips.Count == 0) {
            EquipElementScriptObj content = (database.assetBundle.mainAsset) as EquipElementScriptObj;
            foreach (EquipElement element in content.contents) {
                Equips.Add(element);
            }
        }

        // The callback runs even when every field was already loaded and nothing was waited on.
        loadOver();
    }
    /// <summary>
    /// Requests each element's own bundle in turn and waits for it. It then loads the renderer
    /// object, the material named by materialName and the bone name list into the element's request
    /// fields, and finally sets allDataReady. UpdateEquipModel loads the same three assets itself
    /// when these fields are null.
    /// </summary>
    private IEnumerator LoadEquipDressRes() {// 后续用于预加载
        foreach (EquipElement element in Equips) {
            element.QjAssetbundle = new WWW(AssetbundleBaseURL + "/" + element.bundleName);
            yield return element.QjAssetbundle;

            element.gameObjectRequestObj = element.QjAssetbundle.assetBundle.Load("rendererobject", typeof(GameObject));
            element.materialRequestObj = element.QjAssetbundle.assetBundle.Load(element.materialName, typeof(Material));
            element.boneNameRequestObj = element.QjAssetbundle.assetBundle.Load("bonenames", typeof(StringScriptObj));
        }
        SetAllDataReady();
        Debug.Log("load all over");
    }

    /// <summary>
    /// Builds the message uploaded by CreateSceneModel when a player's computed height is -9999. It
    /// carries the current and previous scene ids from Person_RoleInfo.
    /// </summary>
    private string generatorErrorLog() {
        string ret = "人物悬空:";
        ret += "场景id:" + Person_RoleInfo.Instance().sceneID;
        ret += "上个场景id:" + Person_RoleInfo.Instance().lastSceneID;
        return ret;
    }
    
    //返回矫正好的装备 ModelId 主要是用于修正一件都没有装备的情况 并且新的用户的角色展示头部装备 在逻辑层（DressUp_Mgr）处理
    private EquipModelId CorrectModelId(EquipModelId modelId, int clamp) {
        // Defaults use clamp as a prefix. For clamp 2, an empty set becomes weapon 2005 and chest
        // 20003, with headwear and foot left at -1. With anything equipped, a missing weapon,
        // chest or foot becomes 2005, 20003 or 20006. Headwear is never given a default here.
        if (modelId.weaponId == -1 && modelId.headwearId == -1 && modelId.headId == -1 && modelId.chestId == -1 && modelId.footId == -1) {
            // 如果一件装备都没有
            modelId.weaponId = 1000 * clamp + 5;
            modelId.chestId = 10000 * clamp + 3;
        } else { // 如果有任何装备
            if (modelId.weaponId == -1) {
                modelId.weaponId = 1000 * clamp + 5;
            }
            if (modelId.chestId == -1) {
                modelId.chestId = 10000 * clamp + 3;
            }
            if (modelId.footId == -1) {
                modelId.footId = 10000 * clamp + 6;
            }
        }
        //新建用户展示头部装备
        modelId.headId = 1000 * clamp + 1;

        // headId has just been overwritten for every input, for example 2001 for clamp 2, whatever
        // value the caller had set.
        return modelId;
    }

    //升级，装备变化的时候，从背包内重新获取自己穿上的装备，形成EquipModelId
    private EquipModelId GetSelfModelId() {
        // Reads the equipped items from Item_Mgr and maps hat, chest, shoes and weapon slots to
        // model ids through QJFile item data. Other slots are ignored, and headId stays -1 until
        // CorrectModelId sets it. If two items report the same slot, the later one wins.
        Item_Equip[] equipedEquips = Item_Mgr.Instance().GetEquipedEquips();
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        FItem myFItem_tmp = null;
        for (int i = 0; i < equipedEquips.Length; i++) {
            switch (equipedEquips[i].Slot) {
                case (int)PosType.EP_HAT:
                    myFItem_tmp = QJFile.Instance().GetFItem(equipedEquips[i].Id);
                    modelId.headwearId = myFItem_tmp.modelId;
                    break;
                case (int)PosType.EP_CHEST:
                    myFItem_tmp = QJFile.Instance().GetFItem(equipedEquips[i].Id);
                    modelId.chestId = myFItem_tmp.modelId;
                    break;
                case (int)PosType.EP_SHOES:
                    myFItem_tmp = QJFile.Instance().GetFItem(equipedEquips[i].Id);
                    modelId.footId = myFItem_tmp.modelId;
                    break;
                case (int)PosType.EP_WEAPON:
                    myFItem_tmp = QJFile.Instance().GetFItem(equipedEquips[i].Id);
                    modelId.weaponId = myFItem_tmp.modelId;
                    break;
                default:
                    break;
            }
        }
        return modelId;
    }

    /// <summary>
    /// The item is added to the player's DressInfor buff list before the effect prefab is loaded. A
    /// missing prefab therefore still leaves the item listed, and CreateModelBuff tries that prefab
    /// again on the next rebuild.
    /// </summary>
    public void AddModelBuff(long playerId, int itemId) {
        Player player = Pve_Mgr.Instance().GetPlayerById(playerId);
        List<FItem> ls = player.GetComponent<DressInfor>().buffItemList;

        FItem fItem = QJFile.Instance().GetFItem(itemId);
        ls.Add(fItem);

        GameObject buff = Resources.Load("SceneBuffEffect/" + fItem.sceneBuffEffect) as GameObject;

        if (buff == null) { // 如果特效资源不存在
            Debug.LogWarning("DressUp_Mgr:没有场景特效'" + fItem.sceneBuffEffect + "'itemId:" + fItem.id);
            return;
        }

        GameObject buffEffect = Instantiate(buff) as GameObject;

        // The effect is named after sceneBuffEffect so RemoveModelBuff can find it among the
        // player's children. It is parented to the player at unit scale, one unit above the
        // origin.
        buffEffect.name = fItem.sceneBuffEffect;
        buffEffect.transform.parent = player.transform;
        buffEffect.transform.localScale = Vector3.one;
        buffEffect.transform.localPosition = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Removes listed entries with this item id. For each, it destroys the player's child named
    /// after that entry's effect, when one exists.
    /// </summary>
    public void RemoveModelBuff(long playerId, int itemId) {
        Player player = Pve_Mgr.Instance().GetPlayerById(playerId);
        List<FItem> ls = player.GetComponent<DressInfor>().buffItemList;
        for (int i = 0; i < ls.Count; i++) {
            if (ls[i].id == itemId) {
                if (player.transform.FindChild(ls[i].sceneBuffEffect) != null) {
                    Destroy(player.transform.FindChild(ls[i].sceneBuffEffect).gameObject);
                }
                ls.RemoveAt(i);
            }
        }
    }

    // (--modelObj,true或者不传)在界面表现专用.直接通过模型挂载buff，不获取buff表数据
    private void CreateModelBuff(GameObject obj, bool inUI = false) {
        // Spawns one effect for each entry in obj's buff list, named and placed as in
        // AddModelBuff; missing prefabs are logged and skipped. With inUI set, every descendant of
        // the effect, inactive ones included, moves to the UI layer.
        List<FItem> ls = obj.GetComponent<DressInfor>().buffItemList;
        for (int i = 0; i < ls.Count; i++) {

            GameObject buff = Resources.Load("SceneBuffEffect/" + ls[i].sceneBuffEffect) as GameObject;

            if (buff == null) { // 如果特效资源不存在
                Debug.LogWarning("DressUp_Mgr:没有场景特效'" + ls[i].sceneBuffEffect + "'itemId:" + ls[i].id);
                continue;
            }
            GameObject buffEffect = (GameObject)Instantiate(buff) as GameObject;

            buffEffect.name = ls[i].sceneBuffEffect;
            buffEffect.transform.parent = obj.transform;
            buffEffect.transform.localScale = Vector3.one;
            buffEffect.transform.localPosition = new Vector3(0, 1, 0);

            if (inUI) {
                Transform[] trans = buffEffect.GetComponentsInChildren<Transform>(true);
                for (int j = 0; j < trans.Length; j++) {
                    trans[j].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

//--------创建或切换场景角色-----------

    public void CreateSceneEquipedModel(CrPlayer crPlayer) {
        // A zero item id means an empty slot, and a failed item lookup leaves the slot at -1.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        FItem myFItem_tmp = null;
        if (crPlayer.m_hat != 0) {
            myFItem_tmp = QJFile.Instance().GetFItem(crPlayer.m_hat);
            if (myFItem_tmp != null) {
                modelId.headwearId = myFItem_tmp.modelId;
            }

        }
        if (crPlayer.m_chenst != 0) {
            myFItem_tmp = QJFile.Instance().GetFItem(crPlayer.m_chenst);
            if (myFItem_tmp != null) {
                modelId.chestId = myFItem_tmp.modelId;
            }
        }
        if (crPlayer.m_shoes != 0) {
            myFItem_tmp = QJFile.Instance().GetFItem(crPlayer.m_shoes);
            if (myFItem_tmp != null) {
                modelId.footId = myFItem_tmp.modelId;
            }
        }
        if (crPlayer.m_weapon != 0) {
            myFItem_tmp = QJFile.Instance().GetFItem(crPlayer.m_weapon);
            if (myFItem_tmp != null) {
                modelId.weaponId = myFItem_tmp.modelId;
            }
        }

        // ormodelId is what gets stored as realEquipModelId, while the corrected ids choose the
        // meshes. UpdateSceneOtherEquipdModel later edits the stored ids, so defaults added by
        // CorrectModelId are not carried forward as real equipment.
        EquipModelId ormodelId = modelId;
        modelId = CorrectModelId(modelId, crPlayer.Clamp);

        GameObject model = CreateSceneModel(crPlayer.Clamp, modelId.ToArray(), crPlayer, null);
  
        //保存下好友数据
        if (model != null) {
          model.GetComponent<DressInfor>().realEquipModelId = ormodelId;
          // The model takes crPlayer's buff list itself, so the CreateModelBuff call right after
          // spawns that list's effects.
          model.GetComponent<DressInfor>().buffItemList = crPlayer.buffItemList;
        }

        CreateModelBuff(model);
    }

    /// <summary>
    /// Rebuilds the local player's scene model from the bag contents when the corrected ids differ
    /// from the model's current equipModelId. When they match, it returns without touching the
    /// scene or the bag preview.
    /// </summary>
    public void UpdateSceneSelfEquipedModel() {
        EquipModelId modelId = GetSelfModelId();
        Player selfPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        modelId = CorrectModelId(modelId, selfPlayer.Clamp);

        // Captured before rebuilding, because CreateSceneModel destroys the old player; the list
        // is then handed to the new model.
        List<FItem> ls = selfPlayer.GetComponent<DressInfor>().buffItemList;

        if (modelId == selfPlayer.GetComponent<DressInfor>().equipModelId) {
            return;
        }
        // 如果是在背包界面,则重建
        if (Bag_Ui.Instance() != null) {
            Bag_CrModal modal = Bag_Ui.Instance().bagCrModal;
            // Destroy only takes effect at the end of the frame, so the old preview is detached
            // and hidden first. DoStart then builds a fresh preview.
            Transform obj = modal.transform.GetChild(0);
            obj.parent = null;
            obj.gameObject.SetActive(false);
            Destroy(obj.gameObject);
            modal.DoStart();
        }
        // in场景缓存
        GameObject model = CreateSceneModel(selfPlayer.Clamp, modelId.ToArray(), null, selfPlayer);

        if (model != null) {
            model.GetComponent<DressInfor>().buffItemList = ls;
        }

        CreateModelBuff(model);
    }
    /// <summary>
    /// Applies one slot change to a scene player. equipId -1 clears the slot, an unknown item id
    /// leaves it as it was, and an unhandled position changes nothing. It starts from
    /// realEquipModelId, the uncorrected ids, so a default weapon or chest is not kept as
    /// equipment. Players that cannot be found are ignored.
    /// </summary>
    public void UpdateSceneOtherEquipdModel( long playerId, int equipPos, int equipId ) {
        Player player = Pve_Mgr.Instance().GetPlayerById( playerId );
        if( null == player ) {
            return;
        }

        DressInfor playerDressInfor = player.GetComponent<DressInfor>();
        EquipModelId alterByIdAfter = playerDressInfor.realEquipModelId;
        List<FItem> ls = playerDressInfor.buffItemList;
 
        FItem myFItem_tmp = null;
        switch ( equipPos ) {
            case (int)PosType.EP_HAT:
                if (equipId == -1) {
                    alterByIdAfter.headwearId = -1;
                } else {
                    myFItem_tmp = QJFile.Instance().GetFItem(equipId);
                    if (myFItem_tmp != null) {
                        alterByIdAfter.headwearId = myFItem_tmp.modelId;
                    }
                }
                break;
            case (int)PosType.EP_CHEST:
                if (equipId == -1) {
                    alterByIdAfter.chestId = -1;
                } else {
                    myFItem_tmp = QJFile.Instance().GetFItem(equipId);
                    if (myFItem_tmp != null) {
                        alterByIdAfter.chestId = myFItem_tmp.modelId;
                    }
                }
                break;
            case (int)PosType.EP_SHOES:
                if (equipId == -1) {
                    alterByIdAfter.footId = -1;
                } else {
                    myFItem_tmp = QJFile.Instance().GetFItem(equipId);
                    if (myFItem_tmp != null) {
                        alterByIdAfter.footId = myFItem_tmp.modelId;
                    }
                }
                break;
            case (int)PosType.EP_WEAPON:
                if (equipId == -1) {
                    alterByIdAfter.weaponId = -1;
                } else {
                    myFItem_tmp = QJFile.Instance().GetFItem(equipId);
                    if (myFItem_tmp != null) {
                        alterByIdAfter.weaponId = myFItem_tmp.modelId;
                    }
                }
                break;
            default:
                break;
        }
        
        EquipModelId realalterByIDAfter = alterByIdAfter;
        alterByIdAfter = CorrectModelId(alterByIdAfter, player.Clamp);

        // When the corrected look is unchanged, only the real ids are saved and no model is
        // rebuilt. For example, taking off a weapon whose model id equals the camp's default
        // weapon id leaves the look unchanged.
        if (alterByIdAfter == playerDressInfor.equipModelId) {
            player.GetComponent<DressInfor>().realEquipModelId = realalterByIDAfter;
            return;
        }

        GameObject model = CreateSceneModel(player.Clamp, alterByIdAfter.ToArray(), null, player);
        if (model != null) {
            model.GetComponent<DressInfor>().realEquipModelId = realalterByIDAfter;
            model.GetComponent<DressInfor>().buffItemList = ls;
        }

        CreateModelBuff(model);
    }

   
    /// <summary>
    /// Builds a scene player on a new base model; callers pass one of crPlayer and oldPlayer and
    /// null for the other. With crPlayer, the id, level, states, name, team and position come from
    /// server data and the player joins the scene list. With oldPlayer, they are copied from the
    /// existing player, which is then replaced in Pve_Mgr and destroyed.
    /// </summary>
    private GameObject CreateSceneModel(int clamp, int[] models, CrPlayer crPlayer, Player oldPlayer) {
        GameObject prefabModel = UpdateModel(clamp, models);
        if (null == prefabModel) {
            return null;
        }

       
        //------------------------Move（插队）这一块逻辑真的好难理解，真的好乱！！！！！！！！而且是怎么罩到Player类的呢--------------------------
        Path_Move pathMove = prefabModel.AddComponent<Path_Move>();
        pathMove.Rot = 20;
        Player player = prefabModel.AddComponent<Player>();
        player.move = pathMove;

        //-----------------------------Scenen_UI头顶上升级界面----------------------------------------------
        player.ModalScale = new Vector3(0.5f, 0.5f, 0.5f);
        player.upgrdePrefab = MyUI_SceneMgr.Instance().levelUpPrefab;

        //----------------玩家角色身份判断-------------------
        if (crPlayer != null) {
            player.Clamp = crPlayer.Clamp;
        } else {
            player.Clamp = oldPlayer.Clamp;
        }

        //------------------------Player身上文字的逻辑------------------------------
        Pve_Name player_Name = prefabModel.AddComponent<Pve_Name>();
        player_Name.Name = MyUI_SceneMgr.Instance().NamePrefab.transform;
        player_Name.offset = 1.8f;
        player_Name.player = player;
        player_Name.enabled = false;
        //------------------------Player身上队伍----------------------------------
        Team player_Team = prefabModel.AddComponent<Team>();
        player_Team.move = pathMove;

        //------------------------碰撞组件配置----------------------------------
        CapsuleCollider rockerCollider = prefabModel.AddComponent<CapsuleCollider>();
        rockerCollider.center = new Vector3(0, 0.9f, 0);
        rockerCollider.radius = 0.2f;
        rockerCollider.height = 2.5f;
        rockerCollider.direction = 1;

        // The model counts as the local player when either source's id equals Person_RoleInfo's
        // id. It is then tagged Player, becomes Pve_Mgr.MySelf, and gets a kinematic, gravity-free
        // rigidbody with frozen rotation and a trigger collider. Any other model is only tagged
        // OtherPlayer.
        if ((crPlayer != null && crPlayer.Id == Person_RoleInfo.Instance().Id) || (oldPlayer != null && oldPlayer.GetId() == Person_RoleInfo.Instance().Id)) {
            prefabModel.tag = "Player";
            Pve_Mgr.Instance().MySelf = prefabModel.transform;
            player.bMyself = true;
            player.canShowFBDialog = false;
            //-------非创建角色始终场景处理----------------
            if (oldPlayer == null) {
                //------------相机跟随任务-----------------

                Transform Cam = Instantiate(Pve_Mgr.Instance().FollowCam, prefabModel.transform.position, Quaternion.identity) as Transform;
                // This runs only on first creation, not on replacement: a follow camera is spawned
                // at the model's position and the scene camera control is initialised.
                Pve_Mgr.Instance().SelfCamera = Cam.gameObject;

                //------------摄像机处理场景开始阶段的任务-----------------------
                Camera.main.GetComponent<SceneCameraControl>().Init();
            }

            // A CameraTarget object is made at the model's Bip01 position and parented to MySelf
            // whenever this model replaces an old one or the camera control has no target.
            // TaskListen is then pointed at MySelf as well.
            if (null != Camera.main) {
                // 如果切换场景时摄像机的target=null
                if (oldPlayer != null || (Camera.main.GetComponent<SceneCameraControl>() && Camera.main.GetComponent<SceneCameraControl>().target == null)) {
                    var center = new GameObject("CameraTarget");
                    center.transform.position = Pve_Mgr.Instance().MySelf.FindChild("Bip01").transform.position;
                    center.transform.parent = Pve_Mgr.Instance().MySelf;
                    Camera.main.GetComponent<SceneCameraControl>().target = center.transform;
                    TaskListen.Instance().Self = Pve_Mgr.Instance().MySelf;
                }

            }

            Rigidbody rigidbody = prefabModel.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

            rockerCollider.isTrigger = true;
        } else {
            prefabModel.tag = "OtherPlayer";
        }

        // The server's status flags are copied first, because the state handling at the end of
        // this method reads them. A Yinying instance is then spawned 0.02 above the model's origin
        // and parented to it.
        if (crPlayer != null) {
            player.dLDIsDie = crPlayer.isDie;
            player.dLDIsBattleing = crPlayer.isBattleing;
            player.dLDIsIrremovability = crPlayer.isIrremovability;

            player.SetId(crPlayer.Id);
            player.SetLevel(crPlayer.level);

            Transform Yinying = Instantiate(Pve_Mgr.Instance().Yinying, prefabModel.transform.position + new Vector3(0, 0.02f, 0), Pve_Mgr.Instance().Yinying.rotation) as Transform;
            Yinying.parent = prefabModel.transform;

            // For the listed scene ids, the local player and the camera's rotation target both
            // turn to yaw 170, or 230 in scene 200031.
            if (crPlayer.Id == Person_RoleInfo.Instance().Id) {
                //--------见面说话--------
                if (Person_RoleInfo.Instance().sceneID == 101 || Person_RoleInfo.Instance().sceneID == 200011 || Person_RoleInfo.Instance().sceneID == 200021
                    || Person_RoleInfo.Instance().sceneID == 200031 || Person_RoleInfo.Instance().sceneID == 200041) {//临时
                    int tmpRotationY = 170;
                    if (Person_RoleInfo.Instance().sceneID == 200031) {
                        tmpRotationY = 230;
                    }
                    prefabModel.transform.localRotation = Quaternion.Euler(0, tmpRotationY, 0);
                    SceneCameraControl cameraController = Camera.main.GetComponent<SceneCameraControl>();

                    if (cameraController != null) {
                        Transform camRotation = cameraController.getRotateTarget();
                        camRotation.localRotation = Quaternion.Euler(0, tmpRotationY, 0);
                    }
                }
                //玩家名字
                player.SetName(crPlayer.Name, MyUI_SceneMgr.Instance().playerNameColor, MyUI_SceneMgr.Instance().playerNameTint);
            } else {
                //非玩家名
                player.SetName(crPlayer.Name, MyUI_SceneMgr.Instance().otherPlayerNameColor, MyUI_SceneMgr.Instance().otherPlayerNameTint);
            }

            //-----------------------------SetTeam---------------------
            if (crPlayer.TeamId != CGlobal.QJ_NONE) {
                // A TeamId equal to CGlobal.QJ_NONE clears the team state with null instead.
                TeamState tmp_teamState = new TeamState();
                tmp_teamState.TeamId = crPlayer.TeamId;
                tmp_teamState.IsLeader = crPlayer.IsLeader;
                player.SetTeamState(tmp_teamState);
            } else {
                player.SetTeamState(null);
            }

            //-----玩家位置处理------
            Vector3 CreatePlayerPos = new Vector3(crPlayer.Pos.x, Pve_Mgr.GetOffsetY(crPlayer.Pos.x, crPlayer.Pos.y), crPlayer.Pos.y);
            // The server Pos maps its x to world x and its y to world z, and the height comes from
            // Pve_Mgr.GetOffsetY. A height of -9999 makes the position fall back to Click_Floor's
            // sceneInitPos when that instance exists, and uploads generatorErrorLog's message.
            if (CreatePlayerPos.y == -9999) {
                if (null != Click_Floor.Instance()) {
                    CreatePlayerPos = Click_Floor.Instance().sceneInitPos;
                }
                if (null != UpLoadErrorLog.getInstance()) {
                    UpLoadErrorLog.getInstance().startUpload( generatorErrorLog() );
                }
                
            }
            prefabModel.transform.position = CreatePlayerPos;

            // Only newly created players are added here; replaced ones go through ReplaceOldPlayer
            // in the other branch.
            Pve_Mgr.Instance().AddScenePlayer(prefabModel.transform);
        } else {/*值得学习的是：用于在场景场景中切换模型的时候做保存：包括坐标、名字、level、dielog、战斗没战斗、无敌没*/
            // Keeps the old player's id, level, name, team state and position. The three status
            // flags are reset to 0, so the battle check at the end of this method closes the fight
            // display for any non-negative system time.
            player.SetId(oldPlayer.GetId());
            player.SetLevel(oldPlayer.getLevel());

            //创建时直接赋值，否则第一次收到时就会直接蛇死，下次就不会显示死亡
            player.dLDIsDie = 0;
            player.dLDIsBattleing = 0;
            player.dLDIsIrremovability = 0;

            Transform Yinying = Instantiate(Pve_Mgr.Instance().Yinying, prefabModel.transform.position + new Vector3(0, 0.02f, 0), Pve_Mgr.Instance().Yinying.rotation) as Transform;
            Yinying.parent = prefabModel.transform;

            if (oldPlayer.GetId() == Person_RoleInfo.Instance().Id) {
                player.SetName(oldPlayer.Name, MyUI_SceneMgr.Instance().playerNameColor, MyUI_SceneMgr.Instance().playerNameTint);
            } else {
                player.SetName(oldPlayer.Name, MyUI_SceneMgr.Instance().otherPlayerNameColor, MyUI_SceneMgr.Instance().otherPlayerNameTint);
            }

            player.SetTeamState(oldPlayer.GetTeamState());

            prefabModel.transform.position = oldPlayer.transform.position;

            if (oldPlayer.GetId() == Person_RoleInfo.Instance().Id) {
                player.bMyself = true;
                // MySelf moves to the new model before ReplaceOldPlayer swaps the transforms in
                // Pve_Mgr and TeamUpdate refreshes the team data.
                Pve_Mgr.Instance().MySelf = prefabModel.transform;
            }
            Pve_Mgr.Instance().ReplaceOldPlayer(oldPlayer.transform, prefabModel.transform);
            Pve_Mgr.Instance().TeamUpdate();
        }
        // Only the root object's layer is set; child objects keep their own layers.
        prefabModel.layer = LayerMask.NameToLayer("3DPlayer");

        if (oldPlayer != null) {
            // The old player is destroyed only after its id, name, team state and position have
            // been copied.
            Destroy(oldPlayer.gameObject);
        }

        //------创建时处理死亡和战斗状态------
        if (player.dLDIsDie == 1) {
            player.CloseIsFight();
            player.transform.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD], 0.1f, PlayMode.StopAll);
        }

        // dLDIsBattleing is read as a battle end time in CGlobal.SystemTime's units, and the
        // difference is divided by 1000 for Invoke's seconds. An end time 2500 ahead shows the
        // fight state and schedules CloseIsFight 2.5 seconds later, while an end not in the future
        // closes it now. CancelInvoke drops a pending close so only one stays scheduled.
        long endloopTime = player.dLDIsBattleing;
        if (endloopTime <= CGlobal.SystemTime && player != null) {
            player.CloseIsFight();
        } else if (endloopTime > CGlobal.SystemTime && player != null) {
            player.ShowIsFight();
            player.CancelInvoke("CloseIsFight");
            player.Invoke("CloseIsFight", (endloopTime - CGlobal.SystemTime) / 1000f);
        }

        return prefabModel;
    }



    /**
     * UI部分处理
     */
    public GameObject CreateRotateSelfEquipedModel() {
        // Uses the local player's bag equipment and Person_RoleInfo.camp as the camp number.
        EquipModelId selfModelId = GetSelfModelId();
        return CreateRotateEquipedModel(Person_RoleInfo.Instance().camp, selfModelId);
    }
    //------指定了选手的职业和装备id----
    public GameObject CreateRotateOtherEquipedModel(int clamp, int weaponId, int headId, int chestId, int footId) {
        // The arguments fill an EquipModelId with -1 in the third constructor position.
        // CorrectModelId then fills any empty weapon, chest or foot slot.
        EquipModelId modelId = new EquipModelId(weaponId, headId, -1, chestId, footId);
        return CreateRotateEquipedModel(clamp, modelId);
    }

    private GameObject CreateRotateEquipedModel(int clamp, EquipModelId modelId) {
        modelId = CorrectModelId(modelId, clamp);

        GameObject myModel = CreateRotateModel(clamp, modelId.ToArray());

        return myModel;
    }

    private GameObject CreateRotateModel(int clamp, int[] models) {
        // Adds SpinWithMouse, a non-trigger capsule collider, an ObjId carrying the camp number
        // and a scale of 320, and a Bag_Grid registered as the bag model slot. The root is then
        // put on the UI layer.
        GameObject prefabModel = UpdateModel(clamp, models);
        prefabModel.AddComponent<SpinWithMouse>();
        CapsuleCollider cc = prefabModel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        ObjId bagObjId = prefabModel.AddComponent<ObjId>();
        bagObjId.Id = clamp;
        bagObjId.Scale = new Vector3(320, 320, 320);
        Bag_Grid BagGrid = prefabModel.AddComponent<Bag_Grid>();
        BagGrid.slot = (int)PosType.EP_BAG_MODEL;

        prefabModel.layer = LayerMask.NameToLayer("UI");

        return prefabModel;
    }

    //------创建旋转模型，带基础装备-------
    public GameObject CreateAdvancedFixModel(int clamp) {
        // Uses a fixed set derived from the camp number: for clamp 2, headwear 20061, chest 20063,
        // foot 20066 and weapon 2060, while clamp 3 uses weapon 99 instead. All four slots are
        // set, so CorrectModelId only changes headId. No layer is set here, unlike the bag
        // preview.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        modelId.headwearId = 10000 * clamp + 61;
        modelId.chestId = 10000 * clamp + 63;
        modelId.footId = 10000 * clamp + 66;
        modelId.weaponId = 1000 * clamp + 60;
        // 少/多把武器
        if (clamp == 3) {
            modelId.weaponId = 99;
        }
        modelId = CorrectModelId(modelId, clamp);

        GameObject mymodel = UpdateModel(clamp, modelId.ToArray());

        mymodel.AddComponent<SpinWithMouse>();
        CapsuleCollider cc = mymodel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        return mymodel;
    }

    //---------战场模型----------------
    public GameObject CreateBattleEquipedModel(PlayerInfo playerInfo) {
        // Both 0 and -1 mean an empty slot here. The battle component's anchors are found by fixed
        // bone paths under Bip01, so the base model must contain each named bone. A box collider
        // is used rather than the capsule the UI models get.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        FItem myFItem_tmp = null;
        if (playerInfo.m_weapon != 0 && playerInfo.m_weapon != -1) {
            myFItem_tmp = QJFile.Instance().GetFItem(playerInfo.m_weapon);
            modelId.weaponId = myFItem_tmp.modelId;
        }
        if (playerInfo.m_hat != 0 && playerInfo.m_hat != -1) {
            myFItem_tmp = QJFile.Instance().GetFItem(playerInfo.m_hat);
            modelId.headwearId = myFItem_tmp.modelId;
        }
        if (playerInfo.m_chest != 0 && playerInfo.m_chest != -1) {
            myFItem_tmp = QJFile.Instance().GetFItem(playerInfo.m_chest);
            modelId.chestId = myFItem_tmp.modelId;
        }
        if (playerInfo.m_shoes != 0 && playerInfo.m_shoes != -1) {
            myFItem_tmp = QJFile.Instance().GetFItem(playerInfo.m_shoes);
            modelId.footId = myFItem_tmp.modelId;
        }

        modelId = CorrectModelId(modelId, playerInfo.m_clamp);
        GameObject prefabModel = UpdateModel(playerInfo.m_clamp, modelId.ToArray());
        ModelInfor myModelInfor = QJFile.Instance().GetModelInfor(playerInfo.m_clamp);

        Battle_Obj battleObj = prefabModel.AddComponent<Battle_Obj>();
        battleObj.MoveSpeed = 9f;
        battleObj.Id = playerInfo.m_clamp;
        battleObj.wait = 0.1f;
        battleObj.EffectOffset = new Vector3(0, 1, 0);
        battleObj.ShifaBone = prefabModel.transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Spine1");
        battleObj.anchorTop = prefabModel.transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine").FindChild("Bip01 Spine1").FindChild("Bip01 Neck").FindChild("Bip01 Head").FindChild("Bip01 HeadNub");
        battleObj.anchorMiddle = prefabModel.transform.FindChild("Bip01").FindChild("Bip01 Pelvis").FindChild("Bip01 Spine");
        battleObj.anchorBottom = prefabModel.transform.FindChild("Bip01").FindChild("Bip01 Footsteps");

        BoxCollider boxCollider = prefabModel.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0.07f, 1.35f, 0.34f);
        boxCollider.size = new Vector3(1.1f, 2.54f, 1.68f);

        return prefabModel;
    }

    //--------PVP介绍界面模型--------------
    public GameObject CreatePVPEquipedModel(PVP_RoleInfo roleInfo) {
        // Entries at position 0 are skipped. Weapon, hat, chest and shoes positions map to their
        // slots, other positions are ignored, and a later entry for the same position wins. The
        // model is turned 180 degrees about Y and put on the UI layer.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);

        System.Collections.Generic.List<PVPEquipment> equips = roleInfo.m_pvpEquipment;
        for (int i = 0; i < equips.Count; i++) {
            if (equips[i].equipPos != 0) {
                FItem myFItem_tmp = QJFile.Instance().GetFItem(equips[i].equipId);
                if (equips[i].equipPos == (int)PosType.EP_WEAPON) {
                    modelId.weaponId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_HAT) {
                    modelId.headwearId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_CHEST) {
                    modelId.chestId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_SHOES) {
                    modelId.footId = myFItem_tmp.modelId;
                }
            }
        }
        modelId = CorrectModelId(modelId, roleInfo.m_camp);
        
        GameObject prefabModel = UpdateModel(roleInfo.m_camp, modelId.ToArray());
        prefabModel.AddComponent<SpinWithMouse>();
        CapsuleCollider cc = prefabModel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        prefabModel.layer = LayerMask.NameToLayer("UI");
        prefabModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        return prefabModel;
    }

    /// <summary>
    /// Uses the same position mapping as the PVP_RoleInfo overload, with the camp number taken from
    /// player.camp.
    /// </summary>
    public GameObject CreatePVPEquipedModel(BattleTop_Player player, bool showBuff) {
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);

        List<BattleTopPlayerEquip> equips = player.equips;
        for (int i = 0; i < equips.Count; i++) {
            if (equips[i].equipPos != 0) {
                FItem myFItem_tmp = QJFile.Instance().GetFItem(equips[i].equipItemId);
                if (equips[i].equipPos == (int)PosType.EP_WEAPON) {
                    modelId.weaponId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_HAT) {
                    modelId.headwearId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_CHEST) {
                    modelId.chestId = myFItem_tmp.modelId;
                }
                else if (equips[i].equipPos == (int)PosType.EP_SHOES) {
                    modelId.footId = myFItem_tmp.modelId;
                }
            }
        }
        modelId = CorrectModelId(modelId, player.camp);

        GameObject prefabModel = UpdateModel(player.camp, modelId.ToArray());

        // 仅用于界面表现(interface) 非逻辑
        if (showBuff) {
            // Ranks 1, 2 and 3 get a single buff item with id 157 plus the rank, that is 158, 159
            // or 160. This list replaces the model's buff list, and its effects are spawned on the
            // UI layer.
            if (player.BattleTopRank == 1 || player.BattleTopRank == 2 || player.BattleTopRank == 3) {
                List<FItem> buffItems = new List<FItem>();
                buffItems.Add(QJFile.Instance().GetFItem(157 + player.BattleTopRank));
                prefabModel.GetComponent<DressInfor>().buffItemList = buffItems;
                CreateModelBuff(prefabModel, true);
            }
        }

        prefabModel.AddComponent<SpinWithMouse>();
        CapsuleCollider cc = prefabModel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        prefabModel.layer = LayerMask.NameToLayer("UI");
        prefabModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        return prefabModel;
    }
    
    //---------从人物界面“三个小人”中拿到数据并创造模型----------------
    public GameObject CreateSlaveEquipedModel(int clamp, List<Equiped> equips, bool isMaster) {
        // Positions here are raw codes: -5 weapon, -1 headwear, -3 chest, -6 foot; other codes and
        // zero item ids are skipped. For a master of camp 3, the weapon becomes 99 whatever was
        // equipped. The model gets the non-trigger capsule and the 3DPlayer layer but no spin
        // component.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        FItem myFItem_tmp = null;
        for (int i = 0; i < equips.Count; i++) {
            if (equips[i].equipId != 0) {
                myFItem_tmp = QJFile.Instance().GetFItem(equips[i].equipId);
                if (equips[i].pos == -5) {
                    modelId.weaponId = myFItem_tmp.modelId;
                } else if (equips[i].pos == -1) {
                    modelId.headwearId = myFItem_tmp.modelId;
                } else if (equips[i].pos == -3) {
                    modelId.chestId = myFItem_tmp.modelId;
                } else if (equips[i].pos == -6) {
                    modelId.footId = myFItem_tmp.modelId;
                }
            }
        }
        if (isMaster && clamp == 3) {
            modelId.weaponId = 99;
        }
        modelId = CorrectModelId(modelId, clamp);

        GameObject myModel = UpdateModel(clamp, modelId.ToArray());


        CapsuleCollider cc = myModel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        myModel.layer = LayerMask.NameToLayer("3DPlayer");

        return myModel;
    }

    //--------PVP使用的其实另外两个模型，此模型用于生存塔防排行界面模型--------------
    //********************这和EasyPlayerInfor类绑定了，如果以后改了，这个地方可能会有坑
    public GameObject CreateEasyEquipedModel(EasyPlayerInfor player) {
        // Uses the same position codes as dictionary keys, with the item id as the value, and
        // skips key 0. The model spins and is turned 180 degrees about Y but keeps its prefab's
        // layer.
        EquipModelId modelId = new EquipModelId(-1, -1, -1, -1, -1);
        foreach (int key in player.equips.Keys) {
            if (key != 0) {
                FItem myFItem_tmp = QJFile.Instance().GetFItem(player.equips[key]);
                if (key == -5) {
                    modelId.weaponId = myFItem_tmp.modelId;
                } else if (key == -1) {
                    modelId.headwearId = myFItem_tmp.modelId;
                } else if (key == -3) {
                    modelId.chestId = myFItem_tmp.modelId;
                } else if (key == -6) {
                    modelId.footId = myFItem_tmp.modelId;
                }
            }

        }
        modelId = CorrectModelId(modelId, player.camp);
        
        GameObject prefabModel = UpdateModel(player.camp, modelId.ToArray());
        prefabModel.AddComponent<SpinWithMouse>();
        CapsuleCollider cc = prefabModel.AddComponent<CapsuleCollider>();
        cc.isTrigger = false;
        cc.center = new Vector3(0.06f, 0.74f, 0);
        cc.radius = 0.5f;
        cc.height = 1.79f;
        cc.direction = 1;

        prefabModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        return prefabModel;
    }
    //-----------------------------------------------

    private List<EquipElement> GetElements(int[] ids) {
        // Returns elements in the order of ids by matching each id's decimal text against element
        // names. An id with no element adds nothing, and a name shared by several elements adds
        // all of them. Each id scans the whole Equips list, so an empty Equips gives an empty
        // result.
        List<EquipElement> ls = new List<EquipElement>();
        for (int i = 0; i < ids.Length; i++) {
            for (int j = 0; j < Equips.Count; j++) {
                EquipElement currEquip = Equips[j];
                if (currEquip.name == ids[i].ToString())
                    ls.Add(currEquip);
            }
        }
        return ls;
    }

}
