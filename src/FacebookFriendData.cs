/*
 * Holds one friend entry's id, name, picture URL and texture, score, and whether it is the player.
 */
using UnityEngine;

public class FacebookFriendData
{
	public string facebookId = string.Empty;
	public string name = string.Empty;
	public string profilePictureUrl = string.Empty;
	public long score = 0;
	public Texture2D profilePictureTexture = null;
	public bool isMe = false;
}
