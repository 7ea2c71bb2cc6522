/*
 * Drives an IP-settings change for one network device through a table-driven state machine. The
 * constructor builds a list of (state, event, new state, action) entries. tevent looks up the
 * entry that matches the current state and the incoming event, switches state and runs that
 * entry's action. Actions forward to the IPSettingsController created with this machine, so the
 * controller and the machine call into each other. A run starts from IDLE with START_SET, passes
 * through SET to either the EASP path or the discovery path, and every registered path leads back
 * to IDLE.
 */
using System;
using System.Collections.Generic;

using DeviceManagement;

namespace Dime
{
    public class IPSettingsFSM
    {
        private IPSettingsController controller;
        /// <summary>
        /// Starts as IDLE, the enum's zero value, and changes only in tevent.
        /// </summary>
        private State state;

        public State CurrentState { get { return state; } }

        /// <summary>
        /// Write-only; the value is held by the controller, not by this class.
        /// </summary>
        public INetworkDevice OldData
        {
            set
            {
                controller.OldDevice = value;
            }
        }

        /// <summary>
        /// tevent searches this in insertion order, so if two entries shared a state and an event,
        /// the one added first would win.
        /// </summary>
        private List<Transitions> transitions = new List<Transitions>();

        /// <summary>
        /// Event of the statemachine
        /// </summary>
        public enum Evt
        {
            SET_EASP,
            SET_DISCOVERY,
            EASP_RESP_OK,
            EASP_RESP_NOTOK,
            DISCOVERED,
            TIMEOUT,
            START_SET,
            EASP_RESP_FILEERROR,
            END,
        };

        /// <summary>
        /// States of the statemachine
        /// </summary>
        public enum State
        {
            IDLE,
            EASP_WAIT_RESP,
            EASP_RESP_FAILED,
            DISCOVERY_SET_REQ,
            SET,
            UPDATE_DATA,
            /// <summary>
            /// Alias with the same value as IDLE, so both names compare equal.
            /// </summary>
            Idle = IDLE,
        };

        /// <summary>
        /// Constructor for the Statemachine
        /// </summary>
        /// <param name="device">the Device which this statemachine is running for</param>
        public IPSettingsFSM(INetworkDevice device, INetworkDevice oldData)
        {
            // The controller is created before any transition is registered and receives this
            // machine, since the actions below forward to it.
            controller = new IPSettingsController(device, this, oldData);

            addTransitions(State.IDLE, Evt.START_SET, State.SET, determineSet);

            addTransitions(State.SET, Evt.SET_DISCOVERY, State.UPDATE_DATA, ndcSet);
            addTransitions(State.SET, Evt.SET_EASP, State.EASP_WAIT_RESP, easpSet);

            addTransitions(State.EASP_WAIT_RESP, Evt.EASP_RESP_OK, State.IDLE, none);
            addTransitions(State.EASP_WAIT_RESP, Evt.EASP_RESP_NOTOK, State.EASP_RESP_FAILED, discover);
            addTransitions(State.EASP_WAIT_RESP, Evt.EASP_RESP_FILEERROR, State.IDLE, none);

            addTransitions(State.EASP_RESP_FAILED, Evt.DISCOVERED, State.IDLE, none);
            addTransitions(State.EASP_RESP_FAILED, Evt.TIMEOUT, State.IDLE, none);

            addTransitions(State.UPDATE_DATA, Evt.DISCOVERED, State.IDLE, none);
            addTransitions(State.UPDATE_DATA, Evt.TIMEOUT, State.IDLE, none);
            addTransitions(State.UPDATE_DATA, Evt.END, State.IDLE, none);
        }

        /// <summary>
        /// Adds the Transitions for the Statemachine (called by the constructor)
        /// </summary>
        /// <param name="_currentState">the current state</param>
        /// <param name="_event">the event</param>
        /// <param name="_newState">the new state after the event</param>
        /// <param name="_action">the action to execute after this transition</param>
        private void addTransitions(State _currentState, Evt _event, State _newState, TAction _action)
        {
            // Stored as ints; tevent compares them with the current state and event cast to int.
            transitions.Add(new Transitions((int)_currentState, (int)_event, (int)_newState, _action));
        }

        /// <summary>
        /// executes a event for this statemachine
        /// </summary>
        /// <param name="tevent">the event</param>
        public void tevent(Evt tevent)
        {
            TalnoRex.Log.DoLog(LogSource.BASE, LogType.INFO, "tevent", tevent.ToString(), LogKey.KeyID(controller.Device.Device.Id));

            // Linear scan; the first entry whose state and event both match is taken.
            foreach (Transitions t in transitions)
            {
                if ((int)CurrentState == t.CurrentState
                    && (int)tevent == t.TEvent)
                {
                    // Runs once when a run returns to IDLE from another state, before the state
                    // changes. For example, EASP_RESP_FAILED plus TIMEOUT triggers it, but IDLE
                    // plus START_SET does not.
                    if (CurrentState != State.IDLE && t.NewState == (int)State.IDLE)
                        controller.UpdatePropertyGrid();

                    // The state is set before the action runs, so an action that raises another
                    // event is matched against the new state.
                    state = (State)t.NewState;
                    t.Action();
                    
                    return;
                }
            }

            // Reached when no entry matches; the state is left unchanged.
            TalnoRex.Log.DoLog(LogSource.BASE, LogType.ERROR, "event for state not found", tevent.ToString(), LogKey.KeyID(controller.Device.Device.Id));
        }
        
        #region Actions

        /// <summary>
        /// Used by transitions that only change state.
        /// </summary>
        private void none()
        {
        }

        private void ndcSet()
        {
            controller.ndcSet();
        }

        private void discover()
        {
            controller.discover();
        }

        private void easpSet()
        {
            controller.easpSet();
        }

        private void determineSet()
        {
            controller.determineSet();
        }
        #endregion
    }    
}
