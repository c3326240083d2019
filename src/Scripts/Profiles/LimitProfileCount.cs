/*
 * FSM condition over the count of a profile entry list value. All of its logic is in the generic
 * base.
 */
using UnityEngine;
using System.Collections.Generic;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class LimitProfileCount : ACollectionCountFsmCondition<List<ProfileEntry>, ProfileListValue>
  { }
}
