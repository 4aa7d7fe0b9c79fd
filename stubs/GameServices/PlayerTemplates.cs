// Stand-in for the game-services plugin's player profiles: GooglePlayerTemplate (a Google Play
// Games player), GameCenterPlayerTemplate (a Game Center player) and GameServicePlayerTemplate
// (either of them behind one Name and Avatar; the Google one is used when present, as this game
// runs on Google Play). Pictures come from GameServicesHost (AddFriendScore/SetLocalPlayer).
using UnityEngine;

public class GooglePlayerTemplate
{
	readonly string id;
	readonly string playerName;
	readonly string hiResImageUrl;
	readonly bool hiResImage;
	Texture2D loadedImage;
	bool loading;

	// The two flags are "1" when the player has that picture.
	public GooglePlayerTemplate(string playerId, string name, string iconImageUrl, string hiResImageUrl, string hasIconImage, string hasHiResImage)
	{
		id = playerId;
		playerName = name;
		this.hiResImageUrl = hiResImageUrl;
		hiResImage = hasHiResImage == "1";
	}

	internal string playerId
	{
		get { return id; }
	}

	public string name
	{
		get { return playerName; }
	}

	public bool hasHiResImage
	{
		get { return hiResImage; }
	}

	// The stand-in keeps one picture per player: the icon is the picture LoadImage fetched.
	public Texture2D icon
	{
		get { return loadedImage; }
	}

	internal Texture2D image
	{
		get { return loadedImage; }
	}

	// Fetches the picture; it arrives at the start of the next frame.
	public void LoadImage()
	{
		if (!hiResImage || loadedImage != null || loading) {
			return;
		}
		loading = true;
		GameServicesHost.Later(delegate {
			loading = false;
			loadedImage = GameServicesHost.Download(hiResImageUrl);
		});
	}
}

public class GameCenterPlayerTemplate
{
	readonly string playerAlias;

	public GameCenterPlayerTemplate(string playerId, string alias, string displayName)
	{
		playerAlias = alias;
	}

	internal string alias
	{
		get { return playerAlias; }
	}
}

public class GameServicePlayerTemplate
{
	readonly GameCenterPlayerTemplate gameCenterPlayer;
	readonly GooglePlayerTemplate googlePlayer;

	public GameServicePlayerTemplate(GameCenterPlayerTemplate gameCenterPlayer, GooglePlayerTemplate googlePlayer)
	{
		this.gameCenterPlayer = gameCenterPlayer;
		this.googlePlayer = googlePlayer;
	}

	public string Name
	{
		get
		{
			if (googlePlayer != null) {
				return googlePlayer.name;
			}
			return gameCenterPlayer != null ? gameCenterPlayer.alias : string.Empty;
		}
	}

	// The Google picture once loaded; a Game Center player has none in this stand-in.
	public Texture2D Avatar
	{
		get { return googlePlayer != null ? googlePlayer.image : null; }
	}
}
