/*
 * Plain serializable data for the signed-in user's profile and login details, and a
 * string-to-string map kept as a chat record. The XmlAttribute names set how each property is
 * written to XML. Newtonsoft JSON writes the same properties except Password.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;


namespace User.UserInfo
{


    [Serializable]
    public class UserInfo
    {
        [XmlAttribute("UerName")]
        public string UerName { get; set; }
        [XmlAttribute("RealName")]
        public string RealName { get; set; }
        /// <summary>
        /// Kept in memory only: the saved user file never holds the password.
        /// </summary>
        [XmlAttribute("Password")]
        [JsonIgnore]
        public string Password { get; set; }
        /// <summary>
        /// In XML this property is written under the attribute name "UserPhoto", not under its own
        /// name.
        /// </summary>
        [XmlAttribute("UserPhoto")]
        public string UserPhone { get; set; }
        [XmlAttribute("UserAddress")]
        public string UserAddress { get; set; }
        [XmlAttribute("YunXinToken")]
        public string YunXinToken { get; set; }
        [XmlAttribute("YunXinAccid")]
        public string YunXinAccid { get; set; }
        [XmlAttribute("Uid")]
        public string Uid { get; set; }
        /// <summary>
        /// A plain counter stored with the profile; nothing in these classes changes it.
        /// </summary>
        [XmlAttribute("NoticeMsgCount")]
        public int NoticeMsgCount { get; set; }
    }

    [Serializable]
    public class ChatRecord
    {
        /// <summary>
        /// The map holds string keys and string values; these classes don't read or change its
        /// contents.
        /// </summary>
        [XmlAttribute("RecentContactID")]
        public Dictionary<string,string> RecentContactID { get;  set; }

    }
}
