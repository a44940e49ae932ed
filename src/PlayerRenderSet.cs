/*
 * Sets the eye and skin materials from two arrays using one shared index, first at start from
 * GameData's player type, then on request.
 */
using UnityEngine;

public class PlayerRenderSet : MonoBehaviour {
	public MeshRenderer DragonEyes;
	public SkinnedMeshRenderer DragonSkin;
	public Material[] Skins;
	public Material[] Eyes;
	// Use this for initialization
	void Start () {
		int Type = GameData.GetPlayerType();
		SetPlayerRender(Type);
	}
	
	public void SetPlayerRender(int Type){
		DragonEyes.material = Eyes[Type];
		DragonSkin.material = Skins[Type];
	}
}
