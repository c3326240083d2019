/*
 * Asset holding a reference to one mod chain context; the selector stores its selected entry in
 * it.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	[CreateAssetMenu(fileName = "ModChainContextReference.reference.asset", menuName = "MetalSlug/WeaponMods/ModChainContextReference")]
	public class ModChainContextReference : Reference<ModChainContext>
	{
	}
}
