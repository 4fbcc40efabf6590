/*
 * Holds the process-wide push-client singleton. InitInstanceInternal creates a ZalsabexPushVer2,
 * stores it in both the public Instance and the private InstanceV2, and sets PushVersion to 2. The
 * base class keeps the state its subclasses share: connection URL, device id, cached info strings,
 * retry count, timeout and a lock object. It exposes a Pushed event whose handlers are kept in a
 * CallingThreadEvent.
 */
using System;
using System.IO.Compression;
using System.Net.WebSockets;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Authentication;
using Base;
using Eldelin;

using System.Net.Http;

namespace Zalsabex {
	public class ZalsabexPush {
		public static ZalsabexPush Instance;
		public static int PushVersion = 0;
		private static ZalsabexPushVer2 InstanceV2;

		/// <summary>
		/// The combined id is "type/id", so type "dev" and id "42" give "dev/42"; run this before
		/// Start so the singleton fields are set.
		/// </summary>
		public static void InitInstanceInternal(string type, string id, string info)
		{
			InstanceV2 = new ZalsabexPushVer2(type+ "/" + id,info);
			Instance = InstanceV2;
			PushVersion = 2;
		}

		protected string _pushconnurl;
	
		protected long _enabled=0;
		protected bool _inprogress=false;
		protected string _device_id;

		protected string _cache_myinfo;
		protected string _cache_neighbors;

		protected bool _nopush = false;	
		protected CallingThreadEvent<Action<Base.JDictionary>> PushedEvent;
		/// <summary>
		/// Subscriptions go into PushedEvent rather than a compiler-generated delegate field.
		/// </summary>
		public event Action<Base.JDictionary> Pushed
		{
			add { this.PushedEvent.Add(value); }
			remove { this.PushedEvent.Remove(value); }
		}

		/// <summary>
		/// Forwards only while Instance is still the V2 object; if Instance was replaced, this base
		/// call does nothing.
		/// </summary>
		public virtual void Start(int delay_in_ms=0)
		{
			// make sure the singleton is started if it's supposed to be started
			if(Instance == InstanceV2)
			{
				InstanceV2.Start(delay_in_ms);
			}
		}
		protected Random _r = new Random();
		protected int _retries = 1;
		protected int _pushtimeout = 100000;
		protected object _lock=new object();
	}
}
