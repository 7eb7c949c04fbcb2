/*
 * Defines the typed event that carries one native ad callback into the game. It holds an eventId
 * naming the ad format and outcome, plus an untyped data payload, both set in the constructor.
 */
using UnityEngine;

namespace CalneNor.Ads
{
	public class ElmeToEvent
	{
		/// <summary>
		/// Members carry no explicit values, so each is numbered from 0 in declaration order.
		/// Inserting one shifts every later number.
		/// </summary>
		public enum eventId
		{
			INTERSTITIAL_LOADED,
			INTERSTITIAL_OPENED,
			INTERSTITIAL_CLICKED,
			INTERSTITIAL_CLOSED,
			INTERSTITIAL_NOFILL,
			INTERSTITIAL_ERROR,
			
			INTERSTITIAL_VIDEO_LOADED,
			INTERSTITIAL_VIDEO_OPENED,
			INTERSTITIAL_VIDEO_CLOSED,
			INTERSTITIAL_VIDEO_COMPLETED,
			INTERSTITIAL_VIDEO_CLICKED,
			INTERSTITIAL_VIDEO_NOFILL,
			INTERSTITIAL_VIDEO_ERROR,
			
			REWARDED_VIDEO_LOADED,
			REWARDED_VIDEO_OPENED,
			REWARDED_VIDEO_CLOSED,
			REWARDED_VIDEO_COMPLETED,
			REWARDED_VIDEO_CLICKED,
			REWARDED_VIDEO_NOFILL,
			REWARDED_VIDEO_ERROR,
			
			PANEL_LOADED,
			PANEL_SHOW,
			PANEL_CLICK,
			PANEL_NOFILL,
			PANEL_ERROR,
			
			PODUCTION_APP_ID_REQUEST
		};
		
		public eventId id
		{
			get;
			set;
		}
		
		public object data
		{
			get;
			set;
		}
		
		public ElmeToEvent(eventId _id, object _data)
		{
			id = _id;
			data = _data;
		}
	};
}
