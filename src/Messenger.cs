/*
 * Works as a string-keyed event bus. MessengerInternal's shared static table holds one multicast
 * delegate per message name, and the typed Messenger classes add, remove and broadcast through it.
 * Broadcast casts the stored delegate to the caller's callback type. If the listeners were
 * registered with a different signature, the cast gives null and the message is dropped without
 * error. Registrations last until they are removed.
 */
using System;
using System.Collections.Generic;

 public delegate void Callback();
 public delegate void Callback<T>(T arg1);
 public delegate void Callback<T, U>(T arg1, U arg2);
 public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
 public enum MessengerMode {
     DONT_REQUIRE_LISTENER,
     REQUIRE_LISTENER,
 }
 /// <summary>
 /// Listeners by message name, shared by Messenger, Messenger<T> and Messenger<T, U>. Broadcast
 /// works in DEFAULT_MODE: under REQUIRE_LISTENER a message that nobody hears throws.
 /// </summary>
 static public class MessengerInternal {
     /// <summary>
     /// A name stays in the table only while it has a listener, because RemoveListener drops
     /// entries that become empty.
     /// </summary>
     static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
     static public MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

     static public void AddListener(string eventType, Delegate listener) {
         Delegate d;
         // For a new name d stays null, and Delegate.Combine(null, listener) returns listener
         // alone. Adding the same handler twice makes it run twice per broadcast.
         eventTable.TryGetValue(eventType, out d);
         eventTable[eventType] = Delegate.Combine(d, listener);
     }
     static public void RemoveListener(string eventType, Delegate listener) {
         Delegate d;
         if (eventTable.TryGetValue(eventType, out d)) {
             // Removes the last matching occurrence; a handler that was never added leaves d
             // unchanged.
             d = Delegate.Remove(d, listener);
             if (d == null) eventTable.Remove(eventType);
             else eventTable[eventType] = d;
         }
     }
     static public Delegate GetListeners(string eventType) {
         Delegate d;
         eventTable.TryGetValue(eventType, out d);
         if (d == null && DEFAULT_MODE == MessengerMode.REQUIRE_LISTENER)
             throw new InvalidOperationException("Broadcasting message \"" + eventType + "\" but no listener found.");
         return d;
     }
 }
 static public class Messenger {
     static public void AddListener(string eventType, Callback handler) { MessengerInternal.AddListener(eventType, handler); }
     static public void RemoveListener(string eventType, Callback handler) { MessengerInternal.RemoveListener(eventType, handler); }
     static public void Broadcast(string eventType) {
         Callback callback = MessengerInternal.GetListeners(eventType) as Callback;
         if (callback != null) callback();
     }
 }
 static public class Messenger<T> {
     static public void AddListener(string eventType, Callback<T> handler) { MessengerInternal.AddListener(eventType, handler); }
     static public void RemoveListener(string eventType, Callback<T> handler) { MessengerInternal.RemoveListener(eventType, handler); }
     static public void Broadcast(string eventType, T arg1) {
         Callback<T> callback = MessengerInternal.GetListeners(eventType) as Callback<T>;
         if (callback != null) callback(arg1);
     }
 }
 static public class Messenger<T, U> {
     static public void AddListener(string eventType, Callback<T, U> handler) { MessengerInternal.AddListener(eventType, handler); }
     static public void RemoveListener(string eventType, Callback<T, U> handler) { MessengerInternal.RemoveListener(eventType, handler); }
     static public void Broadcast(string eventType, T arg1, U arg2) {
         Callback<T, U> callback = MessengerInternal.GetListeners(eventType) as Callback<T, U>;
         if (callback != null) callback(arg1, arg2);
     }
 }
