// Stand-in for XnaDevRu.Bullet (a Bullet physics port), handing the work on to Jitter2:
// the activation states of a collision object (whether it may sleep or is simulated at all).

namespace XnaDevRu.Bullet
{
    public enum ActivationState
    {
        /// <summary>Simulated; may fall asleep when it comes to rest.</summary>
        ActiveTag = 1,
        /// <summary>Simulated and never falls asleep.</summary>
        DisableDeactivation = 4,
        /// <summary>Not simulated: it is put to sleep and does not move.</summary>
        DisableSimulation = 5
    }
}
