using System;
using System.Collections;
using System.Reflection;

namespace DeviceManagement
{
    /// <summary>
    /// saves the state of the properties of DeviceObjects to detect wether properties have changed after having been saved.
    /// </summary>
    public class StateMemento
    {
        /// <summary>
        /// A null value means no snapshot exists; a non-null value holds property name to saved
        /// value.
        /// </summary>
        private Hashtable props;

        /// <summary>
        /// stores a copy of the properties of the given device in a hashtable.
        /// </summary>
        /// <param name="device"></param>
        public void BeginEdit(DeviceObject device)
        {
            //ds every device only once
            if (props != null)
                return;

            //ds get property description of device object to store copy
            PropertyInfo[] pis = device.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            // Capacity is a sizing hint only, and read-only properties are left out.
            props = new Hashtable(pis.Length - 1);
            for (int j = 0; j < pis.Length; j++)
            {
                if (pis[j].GetSetMethod() == null)
                    continue; // read only

                //ds add to hashtable -> key= property name, value = property of the specific device type (all types are already filled in ctor)

                //ds values whose type has a copy constructor are copied, all others are simply saved
                Type t = pis[j].PropertyType;
                // Looks for a public constructor taking the property's own type, e.g.
                // ManagedDeviceObject(ManagedDeviceObject), so the saved value is a separate copy
                // rather than a shared reference.
                ConstructorInfo tInfo = pis[j].PropertyType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new[] { t }, null);
                object hashtableValue = null;
                if (tInfo == null)
                    hashtableValue = pis[j].GetValue(device, null);
                else
                {
                    object[] p = {
					         	     pis[j].GetValue(device, null)
					         	 };
                    if (p[0] != null)
                        hashtableValue = tInfo.Invoke(p);
                    else
                        hashtableValue = null;
                }

                props.Add(pis[j].Name, hashtableValue);
            }
        }

        /// <summary>
        /// evaluates wether properties have been changed after BeginEdit was called
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool HasDataChanged(DeviceObject device)
        {
            //ds check if there is an copy save, if not return that nothing has changed
            if (props == null)
                return false;

            //ds get description information for the given device
            PropertyInfo[] pis = device.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            //ds and loop over all properties
            for (int j = 0; j < pis.Length; j++)
            {
                if (pis[j].GetSetMethod() == null)
                    continue; // read only

                //ds properties can not be easily compared. first get string representation
                object oldValue = props[pis[j].Name];
                object newValue = pis[j].GetValue(device, null);
                // Values are compared by ToString, so objects whose text matches count as
                // unchanged.
                if (oldValue != null || newValue != null)
                {
                    if (oldValue == null && newValue != null)
                        return true;
                    if (oldValue != null && newValue == null)
                        return true;
                    if (oldValue.ToString() != newValue.ToString())
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// discards all changes
        /// </summary>
        /// <param name="device"></param>
        public void CancelEdit(DeviceObject device)
        {
            // Without a snapshot there is nothing to restore.
            if (props == null)
                return;

            //ds get properties description to loop
            PropertyInfo[] pis = device.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

            //ds loop through all properties and reset with saved values
            for (int j = 0; j < pis.Length; j++)
            {
                if (pis[j].GetSetMethod() == null)
                    continue; // read only

                object orgValue = props[pis[j].Name];
                // The snapshot value is set back through the setter, so setter logic such as
                // CleanString runs again.
                pis[j].SetValue(device, orgValue, null);
            }

            //ds only restore the object once
            props = null;
        }

        /// <summary>
        /// clears stored values to be able to take a new copy
        /// </summary>
        public void EndEdit()
        {
            props = null;
        }
    }
}
