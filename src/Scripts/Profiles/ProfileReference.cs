/*
 * Asset holding one referenced ProfileEntry. SetProfile wraps a raw profile record in a new
 * ProfileEntry before storing it.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  [CreateAssetMenu(fileName = "ProfileReference", menuName = "MetalSlug/PlayerRun/Profiles/ProfileReference")]
  public class ProfileReference : Reference<ProfileEntry>
  {
    public void SetProfile(ProfilesData.ProfileData profile)
    {
      SetObject(new ProfileEntry(profile));
    }
  }
}
