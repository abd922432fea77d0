using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{

    /// <summary>
    /// Given an Event struct, retrieves a map of {ID, Counts}.
    /// </summary>
    public interface IEventsClient  
    {

        /// <summary>
        /// Fetch all events from the server and push to callback on the completion
        /// of the server call.
        /// </summary>
        /// <param name="source">Whether or not to read from the cache or from the server.</param>
        /// <param name="callback">The callback invoked with the list of Event structs.</param>
        void FetchAllEvents(DataSource source,
                            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetch an Event with the given id, and push to callback on the completion
        /// of the server call.
        /// </summary>
        /// <param name="source">Whether or not to read from the cache or from the server.</param>
        /// <param name="eventId">The id of the Event to fetch.</param>
        /// <param name="callback">The callback invoked with the Event struct.</param>
	  	void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments an event. Depending on the platform, this is either
        /// cached on the device and asynchronously submitted (Android),
        /// submitted to the native SDK (iOS), or done purely local (Editor).
        /// 
        /// All increment operations adhere to the Check-Apply design pattern.
        /// For performance reasons, the state of an event may not be atomic.
        /// Therefore, when calling Fetch, make sure to check that the value returned
        /// is never greater than was sent in a previous run.
        /// </summary>
        /// <param name="eventId">The id of the Event to increment.</param>
        /// <param name="stepsToIncrement">How many times to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
