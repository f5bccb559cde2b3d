/*
 * Declares a serializable callback that receives the ServiceMovingModel for a minutes move.
 */
using Org.Fenvivel.JwPlanner.Models;
using System;

namespace Org.Fenvivel.JwPlanner
{
    [Serializable()] public delegate void EventHandlerMinuteMoving(ServiceMovingModel serviceMoving);
}
