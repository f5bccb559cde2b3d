/*
 * Contract that supplies the current date and a carousel layout, and refreshes hidden views.
 */
using System;

namespace Org.Fenvivel.JwPlanner
{
    public interface IEventMove
    {
        DateTime currentDate { get; }
        CarouselLayout CarouselLayout { get; }
        void UpdateHiddenViews();
    }
}
