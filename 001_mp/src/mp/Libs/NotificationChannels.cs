/*
 * Holds notification channel data: a looked-up string for the new-message channel and a plain
 * holder for a channel's id, name, description and importance.
 */
using System;
using System.Text;
using Android.App;
using Android.OS;

namespace mp.Libs
{
    public class NotificationChannels
    {
        /// <summary>
        /// Set once, when the class is first used.
        /// </summary>
        public static String NewMessage = StringLookup.GetString(14815);

        public NotificationChannels()
        {
        }
    }

    public class ChannelDefinition
    {
        public String id;
        public String name;
        public String description;
        public NotificationImportance importance;

        public ChannelDefinition(String id, String name, string description, NotificationImportance importance)
        {
            this.id = id;
            this.name = name;
            this.description = description;
            this.importance = importance;
        }
    }
}
