using System;
using AndroidX.Lifecycle;

namespace mp.Libs
{
    public class PersistingViewModel : ViewModel
    {
        private Object tempData;

        // These two methods are not perfect
        // The GetModel method can never return null
        // (Removing the newInstance flag and returning null 
        // as a flag to the caller will not work, there
        // could never be an instance returned)

        public object GetModel(Type type, out bool newInstance)
        {
            if (tempData == null)
            {
                tempData = Activator.CreateInstance(type);
                newInstance = true;
            }
            else
            {
                newInstance = false;
            }
            return tempData;
        }

        /// <summary>
        /// Passing null makes the next GetModel create a fresh instance.
        /// </summary>
        public void SetModel(object model)
        {
            tempData = model;
        }
    }
}
