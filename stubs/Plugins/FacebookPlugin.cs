// Stand-in for the Facebook plug-in (FacebookPlugin): local sign-in, friends from facebook-friends.txt, the player's submitted score.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class FacebookPlugin : MonoBehaviour
{
    // One "id;name;score" a line, in the working directory.
    private const string FriendsFile = "facebook-friends.txt";
    private const string PlayerId = "me";
    private const string PlayerName = "You";

    public static FacebookPlugin Instance { get; private set; }

    public bool isConnected { get; private set; }

    private bool hasScore;
    private int playerScore;

    private class Friend
    {
        public string id;
        public string name;
        public int score;
    }

    void Awake()
    {
        Instance = this;
    }

    public void Login(Action<string> success, Action<string> fail)
    {
        Console.WriteLine("FacebookPlugin.Login()");
        isConnected = true;
        if (success != null)
        {
            success(PlayerId);
        }
    }

    public void Logout()
    {
        Console.WriteLine("FacebookPlugin.Logout()");
        isConnected = false;
    }

    public void submitScore(int score, Action<string> success, Action<string> fail)
    {
        Console.WriteLine("FacebookPlugin.submitScore(" + score + ")");
        if (!isConnected)
        {
            Fail(fail);
            return;
        }
        hasScore = true;
        playerScore = score;
        if (success != null)
        {
            success("" + score);
        }
    }

    // The friends with their scores and the player with the submitted score, highest first.
    public void getAllAppScore(Action<string[], string[], int[]> success, Action<string> fail)
    {
        Console.WriteLine("FacebookPlugin.getAllAppScore()");
        if (!isConnected)
        {
            Fail(fail);
            return;
        }
        List<Friend> people = ReadFriends();
        if (hasScore)
        {
            Friend player = new Friend();
            player.id = PlayerId;
            player.name = PlayerName;
            player.score = playerScore;
            people.Add(player);
        }
        // OrderByDescending is stable, so equal scores keep the file's order.
        Friend[] ordered = people.OrderByDescending(p => p.score).ToArray();

        string[] ids = new string[ordered.Length];
        string[] names = new string[ordered.Length];
        int[] scores = new int[ordered.Length];
        for (int i = 0; i < ordered.Length; i++)
        {
            ids[i] = ordered[i].id;
            names[i] = ordered[i].name;
            scores[i] = ordered[i].score;
        }
        if (success != null)
        {
            success(ids, names, scores);
        }
    }

    // The friends from the file, in its order, without scores.
    public void getFriends(Action<string[], string[]> success, Action<string> fail)
    {
        Console.WriteLine("FacebookPlugin.getFriends()");
        if (!isConnected)
        {
            Fail(fail);
            return;
        }
        List<Friend> friends = ReadFriends();
        string[] ids = new string[friends.Count];
        string[] names = new string[friends.Count];
        for (int i = 0; i < friends.Count; i++)
        {
            ids[i] = friends[i].id;
            names[i] = friends[i].name;
        }
        if (success != null)
        {
            success(ids, names);
        }
    }

    // There are no pictures here: every one is a blank 1x1 texture, with no address, that comes
    // back on the next frame, as a download does.
    public void getPicture(string id, Action<string, string, Texture2D> success, Action<string> fail)
    {
        Console.WriteLine("FacebookPlugin.getPicture(\"" + id + "\")");
        if (!isConnected)
        {
            Fail(fail);
            return;
        }
        if (success != null)
        {
            StartCoroutine(NextFrame(() => success(id, "", new Texture2D(1, 1))));
        }
    }

    private static IEnumerator NextFrame(Action reply)
    {
        yield return null;
        reply();
    }

    private static void Fail(Action<string> fail)
    {
        if (fail != null)
        {
            fail("not connected");
        }
    }

    // Lines that are not "id;name;score" with a whole-number score are skipped.
    private static List<Friend> ReadFriends()
    {
        List<Friend> friends = new List<Friend>();
        if (!File.Exists(FriendsFile))
        {
            return friends;
        }
        foreach (string line in File.ReadAllLines(FriendsFile))
        {
            string[] parts = line.Split(';');
            int score;
            if (parts.Length != 3 || !int.TryParse(parts[2].Trim(), out score))
            {
                continue;
            }
            Friend friend = new Friend();
            friend.id = parts[0].Trim();
            friend.name = parts[1].Trim();
            friend.score = score;
            friends.Add(friend);
        }
        return friends;
    }
}
