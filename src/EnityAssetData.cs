/*
 * Asset holding one EnityData, with a read-only reference back to the Enity it came from.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;

using UnityEngine;

[CreateAssetMenu(menuName = "EnityAssetData")]
public class EnityAssetData : ScriptableObject{

  //追蹤用的連動性參數，不動
	[ReadOnly]public Enity sourceEnity;

	public EnityData enityData;
}
