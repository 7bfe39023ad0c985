/*
 * Carries a navigation destination, the view it came from, and whether the page is valid.
 */
using System;

namespace Peldevia.myleave.SharedLib
{
    public interface INavigationData
    {
        String destination { get; set; } 
        String originView{ get; set; }

        Boolean IsValidPage{ get; set; }
    }
}
