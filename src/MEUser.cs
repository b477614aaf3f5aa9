/*
 * Builds a profile from Facebook user fields given as a string dictionary or a Hashtable. Keys it
 * does not recognize are ignored. Both constructors map the same keys, and birthday goes through
 * StringToDate. MEFacebookFriend only pairs an id with a name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MEFacebookUser
{
    public string id = string.Empty;
    public string firstName = string.Empty, lastName = string.Empty;
    private string m_name = string.Empty;
    public string gender = string.Empty;
    public string email = string.Empty;
    public string locale = string.Empty;
    public DateTime birthday;
    
    public MEFacebookUser(Dictionary<string, string> a_userInfos)
    {
        foreach(KeyValuePair<string, string> pair in a_userInfos)
        {
            switch(pair.Key)
            {
                case "id":
                    id  = pair.Value.ToString();
                    break;
                case "first_name":
                    firstName = pair.Value.ToString();
                    break;
                case "last_name":
                    lastName = pair.Value.ToString();
                    break;
                case "name":
                    m_name = pair.Value.ToString();
                    break;
                case "gender":
                    gender = pair.Value.ToString();
                    break;
                case "email":
                    email = pair.Value.ToString();
                    break;
                case "locale":
                    locale = pair.Value.ToString();
                    break;
                case "birthday":
                    birthday = StringToDate(pair.Value.ToString());
                    break;
            }
        }
    }
    public MEFacebookUser(Hashtable a_userInfos)
    {
        foreach(DictionaryEntry pair in a_userInfos)
        {
            // A key that is not a string becomes null and matches no case, so it is skipped.
            switch(pair.Key as string)
            {
                case "id":
                    id  = pair.Value.ToString();
                    break;
                case "first_name":
                    firstName = pair.Value.ToString();
                    break;
                case "last_name":
                    lastName = pair.Value.ToString();
                    break;
                case "name":
                    m_name = pair.Value.ToString();
                    break;
                case "gender":
                    gender = pair.Value.ToString();
                    break;
                case "email":
                    email = pair.Value.ToString();
                    break;
                case "locale":
                    locale = pair.Value.ToString();
                    break;
                case "birthday":
                    birthday = StringToDate(pair.Value.ToString());
                    break;
            }
        }
    }

    public string name
    {
        get
        {
            if(m_name != string.Empty)
            return m_name;
            // Falls back to first and last name joined with no space, so Ann and Lee give AnnLee.
            return (firstName + lastName);
        }
    }
    public override string ToString()
    {
        // The birthday is formatted with the current culture's short date pattern.
        return "FB USER, id=" + id + ", name=" + name
        + ", gender=" + gender + ", email=" + email + ", locale=" + locale + ", birthday=" + birthday.ToShortDateString();
    }
    private DateTime StringToDate(string a_date)
    {
        // Reads month/day/year, so "07/04/1990" gives 4 July 1990. Any other number of parts gives
        // the default DateTime, and a non-numeric part makes int.Parse throw.
        string[] date = a_date.Split('/');
        if(date.Length == 3)
        {
            return new DateTime(int.Parse(date[2]), int.Parse(date[0]), int.Parse(date[1]));
        }
        return new DateTime();
    }

}

public class MEFacebookFriend
{
    public string id = string.Empty;
    public string name = string.Empty;
    
    public MEFacebookFriend(string a_id, string a_name)
    {
        id = a_id;
        name = a_name;
    }
}
