/*
 * Disables 2D contacts between chosen layer pairs once, in Awake. Each
 * Physics2D.IgnoreLayerCollision call switches off one pair in both directions. The setting is
 * global, so it affects every scene until it is changed, and the order of the calls does not
 * matter. Pairs not listed keep whatever the project's collision matrix sets.
 */
using UnityEngine;
using LANVAREX;

public class Physics2DManager : MonoBehaviour {

	void Awake () 
	{
		// Pairing a layer with itself stops objects on that layer from touching one another.
		Physics2D.IgnoreLayerCollision(LayerNumber.PCGroundLayer,LayerNumber.PCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCGroundLayer,LayerNumber.NPCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCGroundLayer,LayerNumber.NPCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCGroundLayer,LayerNumber.PCGEffectLayer);

		// The PC weapon layer is never paired with NPCBodyLayer here, so weapon-to-enemy contact
		// is left to the project settings.
		Physics2D.IgnoreLayerCollision(LayerNumber.PCWeapoLayer,LayerNumber.GroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCWeapoLayer,LayerNumber.PCBodyLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCWeapoLayer,LayerNumber.NPCWeaponLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCWeapoLayer,LayerNumber.FLOWGroupLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCWeapoLayer,LayerNumber.PCGroundLayer);

		/// 무기 라인끼리는 충돌안함
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.NPCBodyLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.BARRICADELayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.NPCBARRICADELayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.FLOWGroupLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.PCGroundLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.GroundLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.NPCWeaponLayer, LayerNumber.DefaultLayer);

		Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer,LayerNumber.GroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer,LayerNumber.PCBodyLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer,LayerNumber.PCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCBodyLayer,LayerNumber.FLOWGroupLayer);

		// NPC bodies pass through each other, the ground layers, the flow group and NPC ground
		// effects.
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer,LayerNumber.DefaultLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer,LayerNumber.PCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer,LayerNumber.GroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer,LayerNumber.NPCBodyLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer,LayerNumber.FLOWGroupLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.NPCBodyLayer , LayerNumber.NPCGEffectLayer);

		// Terrain and barricade layers ignore one another and themselves.
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.PCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.NPCGroundLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.DefaultLayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.BARRICADELayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.NPCBARRICADELayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.GroundLayer,LayerNumber.GroundLayer);

		Physics2D.IgnoreLayerCollision(LayerNumber.BARRICADELayer,LayerNumber.NPCBARRICADELayer);
		Physics2D.IgnoreLayerCollision(LayerNumber.PCGroundLayer,LayerNumber.NPCBARRICADELayer);

		// Common effects pass through the flow group and both ground layers.
		Physics2D.IgnoreLayerCollision (LayerNumber.CommonEffectLayer, LayerNumber.FLOWGroupLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.CommonEffectLayer, LayerNumber.GroundLayer);
		Physics2D.IgnoreLayerCollision (LayerNumber.CommonEffectLayer, LayerNumber.PCGroundLayer);
	}


}
