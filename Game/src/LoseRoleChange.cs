/*
 * On each enable, copies the spine skeleton data and starting skin of the template for the role
 * this object represents, then rebuilds the skeleton. Role ids are 1-based indexes into
 * rolesSkeletondata, so role 2 uses entry 1. Player one's role is the default, and the later
 * checks override it in order.
 */
using UnityEngine;

public class LoseRoleChange : MonoBehaviour
{
	
	public SkeletonAnimation[] rolesSkeletondata;

	public bool isRoleP1;
	public bool isRoleP2;
	public bool isAIplayer;
	// Use this for initialization
	void OnEnable ()
	{
		
		SkeletonAnimation skele = this.GetComponent<SkeletonAnimation> ();
		
		skele.skeletonDataAsset = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].skeletonDataAsset;
		skele.initialSkinName = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].initialSkinName;

        // isRoleP2 overrides the default in every mode.
        if (isRoleP2)
        {
            skele.skeletonDataAsset = rolesSkeletondata[GameManager.nowRoleIDP2 - 1].skeletonDataAsset;
            skele.initialSkinName = rolesSkeletondata[GameManager.nowRoleIDP2 - 1].initialSkinName;
        }
		// In AI fights, isRoleP1 forces player one's role and isAIplayer the AI's pvp role; with
		// neither flag set, the earlier choice stays.
		if(GameManager.gamemode==GameMode.AIFLGHT)
		{
			if(isRoleP1)
			{
				skele.skeletonDataAsset = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].skeletonDataAsset;
		        skele.initialSkinName = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].initialSkinName;
			}else if(isAIplayer)
			{
				skele.skeletonDataAsset = rolesSkeletondata [GameManager.pvpCurrentRoleID - 1].skeletonDataAsset;
		        skele.initialSkinName = rolesSkeletondata [GameManager.pvpCurrentRoleID - 1].initialSkinName;
			}
		}
		
		// In local fights, every object without isRoleP1 shows player two's role, including
		// AI-flagged ones.
		if(GameManager.gamemode==GameMode.LOCALFLGHT)
		{
			if(isRoleP1)
			{
				skele.skeletonDataAsset = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].skeletonDataAsset;
		        skele.initialSkinName = rolesSkeletondata [GameManager.nowRoleIDP1 - 1].initialSkinName;
			}else
			{
				skele.skeletonDataAsset = rolesSkeletondata [GameManager.nowRoleIDP2 - 1].skeletonDataAsset;
		        skele.initialSkinName = rolesSkeletondata [GameManager.nowRoleIDP2 - 1].initialSkinName;
			}
		}
		
		
		// Reset rebuilds the skeleton so the new data asset and skin take effect.
		skele.Reset();
		
	}
}
