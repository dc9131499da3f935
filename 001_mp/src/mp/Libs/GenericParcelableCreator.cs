/*
 * Supplies the creator that an Android Parcelable type needs. Building an instance is delegated to
 * the function given to the constructor, and NewArray returns a T array of the requested size with
 * null entries.
 */
using System;
using Android.OS;

namespace mp.Libs
{
    public class GenericParcelableCreator<T> : Java.Lang.Object, IParcelableCreator
        where T : Java.Lang.Object, new()
    {
        private readonly Func<Parcel, T> createFunc;

        public GenericParcelableCreator(Func<Parcel, T> createFromParcelFunc)
        {
            createFunc = createFromParcelFunc;
        }

        public Java.Lang.Object CreateFromParcel(Parcel parcel)
        {
            return createFunc(parcel);
        }

        public Java.Lang.Object[] NewArray(int size)
        {
            return new T[size];
        }
    }
}
