/*
 * Builds everything a play session needs, then removes itself. ResourcesLoadAll starts
 * AllResourceLoad, which runs in stages with a frame wait between them: it resets gameplay state,
 * creates manager and tutorial objects, loads the group and manager prefabs, spawns the selected
 * character, and swaps its weapon sprite collection to the equipped item. It then adjusts the hit
 * effect speed and, after delays, starts the player's action state and the UI flow for the current
 * game mode. At the end it unloads unused assets, forces garbage collection and destroys its own
 * component and object, so the getter builds a new loader on the next access.
 */
using UnityEngine;
using System;
using System.Collections;

public sealed class ResourcesLoad : MonoBehaviour
{
	//单例模式
    private static ResourcesLoad inst;

	/// <summary>
	/// Creates a GameObject that carries this component when no loader exists, including after a
	/// previous run has destroyed itself.
	/// </summary>
	public static ResourcesLoad instance{
        get{
            if(inst == null){
				inst = new GameObject ("ResourcesLoad",typeof(ResourcesLoad)).GetComponent<ResourcesLoad>();
			}

			return inst;
			}
    }

	//根据传入的组件名称 创建指定组件
	GameObject SetAddComponentResource(GameObject go, string addComponentName)
	{
		// Any existing component of that name is destroyed before a new one is added. Destroy is
		// deferred to the end of the frame, so the old and new components briefly coexist.
		if(go.GetComponent(addComponentName))
		{
			Destroy(go.GetComponent(addComponentName));
		}
		
		go.AddComponent(addComponentName);
		
		return go;
	}
	

	/// <summary>
	/// Thin wrapper over ResourceManager.LoadPrefap. It takes an optional parent, and the position
	/// defaults to the origin.
	/// </summary>
	GameObject SetPrefabResource(string loadResourcePath, GameObject group = null, Vector3 Pos = default(Vector3))
	{
		return Immortal<ResourceManager>.instance.LoadPrefap(loadResourcePath, group, Pos);
	}
    
    public void ResourcesLoadAll()
	{
		StartCoroutine(AllResourceLoad());
	}
	
	/// <summary>
	/// 游戏所用资源加载
	/// </summary>
	/// <returns>The resource load.</returns>
	IEnumerator AllResourceLoad()
	{
		//prefab缓存，清空；
		Immortal<InGamePlayManager>.instance.GameSwitchReset();

		CreateGameObjects(Immortal<InGamePlayManager>.instance.GETIsTutorial);
		//背景卷动 无敌模式
		Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 0f, true);
		//资源加载 延迟两帧
		yield return new WaitForEndOfFrame();

		CreatePrefabResources();
		Immortal<UtilManager>.instance.GameBackGroundFlowStop(true, 0f, true);
		yield return new WaitForEndOfFrame();

		//选中型号
		string selectedPcName = Singleton<PlayerAccountManager>.instance.SelectCharSpriteName;
		//大写+小写
		selectedPcName = selectedPcName.Replace(selectedPcName[2], selectedPcName.ToLower()[2]);
		string selectedPcPath = LANVAREX.TK2DResourcesPath.CharacterPCPath + selectedPcName;
		
		//生成playerObj。状态设置
		GameObject pc = SetPrefabResource(selectedPcPath, Singleton<LANVAREX.Groups>.instance.GETPCGroup, Vector3.right * 0f + Vector3.up * 5f);
		yield return new WaitForEndOfFrame();

		Shader tk2dBlendVertexShader = Resources.Load ("BlendVertexColor", typeof(Shader)) as Shader;
		
		tk2dSprite pcSpriteComponent = pc.GetComponent<tk2dSprite>();
		
		// Every material instance of the character's sprite collection is given the
		// BlendVertexColor shader. The sprite is then rebuilt so it uses the new materials.
		if (pcSpriteComponent != null && pcSpriteComponent.Collection.materialInsts != null) {
			for ( int i = 0; i < pcSpriteComponent.Collection.materialInsts.Length; i++ ) {
				pcSpriteComponent.Collection.materialInsts[i].shader = tk2dBlendVertexShader;
			}
		}
		
		pcSpriteComponent.ForceBuild();
		Resources.UnloadUnusedAssets();
		
		// The weapon prefab path is the character path plus "Weapon", and the weapon is parented
		// to the character.
		GameObject pcWeapon = SetPrefabResource( selectedPcPath + "Weapon", pc);
		yield return new WaitForEndOfFrame();

		// The current weapon name comes from stripping the character name and the collection
		// suffix from the collection name. For example, "abcSwordCollection" with character "abc"
		// gives "Sword" at high quality, and "abcSwordCollection_80Size" gives "Sword" otherwise.
		// Only the suffix casing actually found is removed.
		string erasePcNameFromEquipCollection = pcWeapon.GetComponent<tk2dSprite>().Collection.name.Replace(selectedPcName, string.Empty);
		string eraseCollectionNameFromEquipCollection  = string.Empty;
		if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality) {
			eraseCollectionNameFromEquipCollection = erasePcNameFromEquipCollection.Replace("Collection", string.Empty);
		} else {
			if (erasePcNameFromEquipCollection.Contains("80size")) {
				eraseCollectionNameFromEquipCollection = erasePcNameFromEquipCollection.Replace("Collection_80size", string.Empty);
			} else {
				eraseCollectionNameFromEquipCollection = erasePcNameFromEquipCollection.Replace("Collection_80Size", string.Empty);
			}
		}
		
		string pcCurrentWeaponName = eraseCollectionNameFromEquipCollection;
		//当前装备
		string pcChangedWeaponName = Singleton<EquipItemManager>.instance[0].name;
		pcChangedWeaponName = UtilManager.SubGap(pcChangedWeaponName);
		
		string pcWeaPonPth = string.Empty;
		// Low quality loads the "_80size" variant of the weapon collection.
		if (Singleton<DataManager>.instance.GETGameQuality == LANVAREX.GAME_QUALITY.HighQuality) {
			pcWeaPonPth = string.Format(LANVAREX.TK2DResourcesPath.WeaponPath, selectedPcName, Singleton<EquipItemManager>.instance[0].name);
		} else {
			pcWeaPonPth = string.Format(LANVAREX.TK2DResourcesPath.WeaponPath, selectedPcName, Singleton<EquipItemManager>.instance[0].name);
			pcWeaPonPth += "_80size";
		}
		
		GameObject CollectionData = Immortal<ResourceManager>.instance.LoadPrefap(pcWeaPonPth);
		tk2dSpriteCollectionData changeWeaponData = CollectionData.GetComponent<tk2dSpriteCollectionData>();
		
		// Switches the weapon animator to the equipped weapon's collection, mapping clips from the
		// current weapon name to the new one.
		tk2dSpriteAnimator weaponAnimator = TK2DHelper.SwitchSpriteCollection(pcWeapon.GetComponent<tk2dSpriteAnimator>(), changeWeaponData, pcCurrentWeaponName, pcChangedWeaponName);
		
		CreatePCEffectChange(pcChangedWeaponName, selectedPcName);
		
		
		yield return new WaitForEndOfFrame();

		// Weapon setup is signalled by message, and DontRequireReceiver means it is not an error
		// when no script handles it. A null animator sends the alternative event.
		if (weaponAnimator)
			pcWeapon.SendMessage("SetAnimationEvent", weaponAnimator, SendMessageOptions.DontRequireReceiver);
		else
			pcWeapon.SendMessage("SetAnimationisNULLEvent", weaponAnimator, SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForEndOfFrame();

		//3D摄像机
		SetPrefabResource( LANVAREX.TK2DResourcesPath.TK2DPath + "tk2dCamera");
		//效果动画加载
		tk2dSpriteAnimator hitEffectAnimator = Immortal<EffectManager>.instance.GetEffect("PC_ATTACTEFFECT", true).GetComponent < tk2dSpriteAnimator > ();
		if (hitEffectAnimator != null) {
			tk2dSpriteAnimation pcEffectLibrary = hitEffectAnimator.Library;
			if (pcEffectLibrary != null) {
				tk2dSpriteAnimationClip[] pcEffectClips = pcEffectLibrary.clips;
				if (pcEffectClips != null) {
					for (int i = 0; i < pcEffectClips.Length; i++) {
						if (pcEffectClips[i].name.Contains("Cut")) {
							pcEffectClips[i].fps = 32;
							break;
						} else if (pcEffectClips[i].name.Contains("Punch")) {
							pcEffectClips[i].fps = 35;
							break;
						}
					}
				}
			}
		}
		yield return new WaitForSeconds(2);
		//播放pc动画: 动画初始化
		Immortal<InGamePlayManager>.instance.GetPlayer.GETPCOriginalPos = Immortal<InGamePlayManager>.instance.GetPlayer.GroundPosition;
		UtilManager.CallFunctionFromTarget(pc, "InitActionState");
		// The 2D camera is switched off first. Only Infinity mode turns it back on and fires
		// ACTION_INFINITY; Normal mode and any other mode fire ACTION_NEXT.
		Immortal<TK2DHelper>.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.OFF, 0f);
		switch(Singleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Infinity:
			Immortal<TK2DHelper>.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.ON, 0f);
			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_INFINITY);
			break;
		case LANVAREX.GameMode.Normal:
			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
			break;
		default:
			Immortal<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
			break;
		}
		yield return new WaitForSeconds(1);

		//防止短时间内再次利用 gc自动刷新机制产生新的游戏物体创建错误
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		//生成 destroy 自己
		Destroy(inst);
		Destroy(gameObject);
	}

	/// <summary>
	/// A tutorial object is made for tutorial runs, and for chapter 0 outside Infinity mode. Any
	/// old one is destroyed first, though that removal is deferred to the end of the frame.
	/// Physics2DManager is kept across scene loads, while CustomTimeManager is not.
	/// </summary>
	private void CreateGameObjects(bool isTutorial)
	{
		//创建教程对象
		if (isTutorial) {
			if(GameObject.Find("InGameTutorialGo"))
				Destroy(GameObject.Find("InGameTutorialGo"));
			GameObject TUtorialObj = new GameObject("InGameTutorialGo");
			TUtorialObj.AddComponent<InGameTutorialStates>();
		} else if (Singleton<DataManager>.instance.Chapter == 0 && Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity) {
			if(GameObject.Find("InGameTutorialGo"))
				Destroy(GameObject.Find("InGameTutorialGo"));
			GameObject TUtorialObj = new GameObject("InGameTutorialGo");
			TUtorialObj.AddComponent<InGameTutorialStates>();
		}
		GameObject customTimeObj = new GameObject("CustomTimeManager");
		GameObject physics2DManagerObj = new GameObject("Physics2DManager");
		DontDestroyOnLoad(physics2DManagerObj);
		
		SetAddComponentResource(customTimeObj, "CustomTimeManager");
		SetAddComponentResource(physics2DManagerObj, "Physics2DManager");
		
		//创建状态机管理
		if (Singleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity) {
			GameObject lockOnEffectInfoObj = new GameObject("LockOnEffectInfo");
			GameObject mapManagerObj = new GameObject("MapManager");
			
			SetAddComponentResource(lockOnEffectInfoObj, "LockOnEffectInfo");
			SetAddComponentResource(mapManagerObj , "MapManager");
		}
	}

	/// <summary>
	/// Infinity mode loads InfinityManager in place of the barricade and NPC groups. The item,
	/// effect manager, event and player group prefabs are loaded in every mode.
	/// </summary>
	private void CreatePrefabResources()
	{
		//道具
		SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICGroupPath + "ITEMGroup");
		switch(Singleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Infinity:
			SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICManagerPath + "InfinityManager");
			break;
		default:
			SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICGroupPath + "BARRICADEGroup");
			SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICGroupPath + "NPCGroup");
			break;
		}
		//特效管理
		SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICManagerPath + "EffectManager");
		SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICGroupPath + "EVENTGroup");
		SetPrefabResource(LANVAREX.PublicResourcesPath.PUBLICGroupPath + "PCGroup");
		
	}

	/// <summary>
	/// Only the kuwan character changes an effect: its charge attack effect is switched to the
	/// collection matching the equipped weapon. The other listed characters keep their effects.
	/// </summary>
	private void CreatePCEffectChange(string chageWeaponName, string selectPCName)
	{
		//特效动画变更加载
		switch(Singleton<PlayerAccountManager>.instance.selectChar)
		{
			case LANVAREX.PlayerCharacterType.joun:
			    break;
			case LANVAREX.PlayerCharacterType.jangbi:
			    break;
            case LANVAREX.PlayerCharacterType.kuwan:
                GameObject chargeEff = Immortal<EffectManager>.instance.GetEffect("PC_KuwanwooChargeAttack", true);
                TK2DHelper.SwitchSpriteCollection(chargeEff.GetComponent<tk2dSpriteAnimator>(), chageWeaponName, selectPCName);
                break;
			case LANVAREX.PlayerCharacterType.Dong:
			    break;
			}
	}
}
