/*
 * Draws the immediate-mode GUI for a two-player game that shares one screen: the in-round HUD, the
 * round-over and game-over screens, the pause screen, the pre-game menu and its rules panel. Start
 * must run first, because it turns the screen height into every pixel size and offset kept in the
 * static fields. Each Draw method takes one player, and for playerNum 1 it rotates the GUI matrix
 * 180 degrees so the same layout faces the opposite edge. Buttons change shared state in
 * GameData.Instance and call back into the MultiplayerCamera passed in. The menu keeps per-player
 * rules-panel flags and a working mpGame between calls, and DrawRules writes that game back to
 * GameData when the panel closes.
 */
using UnityEngine;

public static class MultiplayerUI
{
    /// <summary>
    /// Layout sizes in pixels, all zero until Start fills them from the screen height. The Draw
    /// methods only read them.
    /// </summary>
    static int fontSize = 0;
    static int labelOffset;
    static int shadowOffset;
    static int hudWidth;
    static int bombOffsetY;
    static int bombSize;
    static int leadOffset;
    static int roundOffset;
    static int titleOffset;
    static int pauseOffset;
    static int hudOffsetY;
    static int buttonSpace;
    static int buttonOffset;
    static int buttonWidth;
    static int buttonHeight;
    static int buttonSize;
    static int ruleButtonOffsetY;
    static int ruleButtonDistance;
    static int imageWidth;
    static int imageHeight;
    static int titleWidth;
    static int titleHeight;
    static int rulesWidth;
    static int rulesHeight;
    static int labelWidth;
    static int labelHeight;
    static int ruleButtonWidth;
    static int ruleButtonHeight;

    /// <summary>
    /// rulesShown1 belongs to playerNum 0 and rulesShown2 to playerNum 1. They persist across
    /// frames, and while either is set DrawMainUI disables the menu controls on both players'
    /// copies of the menu.
    /// </summary>
    static bool rulesShown1 = false;
    static bool rulesShown2 = false;
    /// <summary>
    /// Game settings being edited in the rules panel. They are taken from GameData.Instance.mpGame
    /// when SET RULES is pressed and assigned back when the panel's back button closes it.
    /// </summary>
    static MpGame mpGame;

    /// <summary>
    /// Must run before any Draw method, because fontSize starts at 0 and every other size defaults
    /// to 0. It reads Screen.height once, so a later resolution change leaves the sizes as computed
    /// here until Start runs again.
    /// </summary>
    public static void Start()
    {
        // Both ratios come from Screen.height, so widths scale with height too. With a
        // 1024-pixel-tall screen, screenScaleY is 0.5 and screenScaleX is 2/3, giving fontSize 30
        // and hudWidth 533.
        float screenScaleY = Screen.height / 2048f;
        float screenScaleX = Screen.height / 1536f;

        fontSize = (int)(60 * screenScaleY);
        shadowOffset = (int)(4 * screenScaleY);
        labelOffset = (int)(150 * screenScaleY);
        bombOffsetY = (int)(120 * screenScaleY);
        bombSize = (int)(120 * screenScaleY);
        hudWidth = (int)(800 * screenScaleX);
        roundOffset = (int)(150 * screenScaleY);
        // Needs fontSize already set above. At fontSize 30 and roundOffset 75, leadOffset is 75 +
        // 45 = 120, which puts the standings one and a half text lines below the round title.
        leadOffset = roundOffset + (int)(fontSize * 1.5f);
        titleOffset = (int)(160 * screenScaleY);
        pauseOffset = (int)(300 * screenScaleY);
        hudOffsetY = (int)(118 * screenScaleY);
        // Zero, so the left and right buttons of a pair meet at the screen centre with no gap
        // between them.
        buttonSpace = (int)(0 * screenScaleX);
        buttonOffset = (int)(620 * screenScaleY);
        buttonWidth = (int)(400 * screenScaleX);
        buttonHeight = (int)(120 * screenScaleY);
        ruleButtonOffsetY = (int)(130 * screenScaleY);
        ruleButtonDistance = (int)(220 * screenScaleY);
        imageWidth = (int)(304 * screenScaleX);
        imageHeight = (int)(40 * screenScaleX);
        titleWidth = (int)(800 * screenScaleY);
        titleHeight = (int)(485 * screenScaleY);
        rulesWidth = (int)(1105 * screenScaleY);
        rulesHeight = (int)(1121 * screenScaleY);
        labelWidth = (int)(210 * screenScaleY);
        labelHeight = (int)(33 * screenScaleY);
        ruleButtonWidth = (int)(1200 * screenScaleY);
        ruleButtonHeight = (int)(200 * screenScaleY);
        buttonSize = (int)(180 * screenScaleY);
    }

    /// <summary>
    /// Draws the in-round HUD for one player: both scores or win counts, finger and waiting
    /// messages, the round label and bomb icons. For playerNum 1, everything after the rotation is
    /// drawn rotated too, because this method never restores the GUI matrix.
    /// </summary>
    public static void DrawGameUI(PlayerEgg player)
    {
        GUI.skin = player.dialogSkin;
        // The skin comes from the player, so font size and alignment are written onto that skin on
        // every call. Later methods set them again rather than relying on what an earlier call
        // left.
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        if (player.playerNum == 1)
        {
            // Rotates around the screen centre. A label placed near the bottom edge, such as the
            // score at Screen.height - labelOffset, therefore shows near the top edge, upside
            // down, facing the opposite side of the screen.
            GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2, Screen.height / 2));

            // Score modes show point totals, while EggBomber and LastEggStanding show rounds won.
            // The player's own number comes first. playerNum 1 colours its own number #ff4242 and
            // playerNum 0 colours its own #42c3ff, so each player keeps one colour on both halves
            // of the screen.
            if (GameData.Instance.mpGame.gameMode != GameMode.EggBomber && GameData.Instance.mpGame.gameMode != GameMode.LastEggStanding)
            {
                // Each text is drawn twice. A black copy shifted by shadowOffset goes first and the
                // coloured copy goes on top, so swapping the order would hide the colour under the
                // shadow.
                GUI.Label(new Rect(0 + shadowOffset, Screen.height - labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<color=black><size=" + fontSize * 1.25f + ">" + player.score + "</size> - " + player.opponent.score + "</color>");
                GUI.Label(new Rect(0, Screen.height - labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 1.25f + "><color=#ff4242>" + player.score + "</color></size> - <color=#42c3ff>" + player.opponent.score + "</color>");
            }
            else
            {
                GUI.Label(new Rect(0 + shadowOffset, Screen.height - labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<color=black><size=" + fontSize * 1.25f + ">" + player.winCount + "</size> - " + player.opponent.winCount + "</color>");
                GUI.Label(new Rect(0, Screen.height - labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 1.25f + "><color=#ff4242>" + player.winCount + "</color></size> - <color=#42c3ff>" + player.opponent.winCount + "</color>");
            }

            // The message names the player as playerNum + 1, so playerNum 1 is addressed as PLAYER
            // 2. It switches the label to UpperLeft, which the round label below resets.
            if(player.touchInfo.warn)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height/2 + labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>PLAYER 2 YOUR FINGER IS OUT OF BOUNDS!</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#ff4242>PLAYER 2 YOUR FINGER IS OUT OF BOUNDS!</color></size>");
            }

            // Shown only while this player is on the nest and the opponent is not, and the text
            // names the other player. It sits fontSize lower than the finger warning, so both
            // messages can show at once.
            if(player.touchingNest && !player.opponent.touchingNest)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height / 2 + labelOffset + shadowOffset+fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>Waiting for Player 1.</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#ff4242>Waiting for Player 1</color></size>");
            }
        }
        else
        {
            // Unrotated side for playerNum 0: the same rows, with its own number in #42c3ff and
            // the opponent's in #ff4242.
            if (GameData.Instance.mpGame.gameMode != GameMode.EggBomber && GameData.Instance.mpGame.gameMode != GameMode.LastEggStanding)
            {
                GUI.Label(new Rect(0 + shadowOffset, Screen.height - labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<color=black><size=" + fontSize * 1.25f + ">" + player.score + "</size> - " + player.opponent.score + "</color>");
                GUI.Label(new Rect(0, Screen.height - labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 1.25f + "><color=#42c3ff>" + player.score + "</color></size> - <color=#ff4242>" + player.opponent.score + "</color>");
            }
            else
            {
                GUI.Label(new Rect(0 + shadowOffset, Screen.height - labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<color=black><size=" + fontSize * 1.25f + ">" + player.winCount + "</size> - " + player.opponent.winCount + "</color>");
                GUI.Label(new Rect(0, Screen.height - labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 1.25f + "><color=#42c3ff>" + player.winCount + "</color></size> - <color=#ff4242>" + player.opponent.winCount + "</color>");
            }

            if (player.touchInfo.warn)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height / 2 + labelOffset + shadowOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>PLAYER 1 YOUR FINGER IS OUT OF BOUNDS!</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#42c3ff>PLAYER 1 YOUR FINGER IS OUT OF BOUNDS!</color></size>");
            }

            if (player.touchingNest && !player.opponent.touchingNest)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height / 2 + labelOffset + shadowOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>Waiting for Player 2.</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#42c3ff>Waiting for Player 2</color></size>");
            }
        }

        // Restores centre alignment, which the warning and waiting branches may have switched to
        // UpperLeft.
        GUI.skin.label.alignment = TextAnchor.UpperCenter;
        string round = "-Round " + GameData.Instance.mpGame.round + "-";
        // Past the configured round count the label reads Overtime. With roundsTotal 3, round 3
        // shows -Round 3- and round 4 shows Overtime.
        if(GameData.Instance.mpGame.round > GameData.Instance.mpGame.roundsTotal)
        {
           round = "Overtime";
        }
        // Sits fontSize * 1.25 below the score line, which is just under the enlarged score text.
        GUI.Label(new Rect(0 + shadowOffset, Screen.height - labelOffset + (fontSize * 1.25f) + shadowOffset, Screen.width, fontSize * 1.5f), "<color=black><size=" + fontSize * 0.7f + ">" + round + "</size></color>");
        GUI.Label(new Rect(0, Screen.height - labelOffset + (fontSize * 1.25f), Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + ">" + round + "</size>");

        // Lays out one icon per remaining bomb from the left edge. At fontSize 30 and bombSize 60,
        // icons start at x 7 and step by 30 + 15 = 45, so three bombs land at 7, 52 and 97 and
        // overlap, being 60 wide. Zero or negative bombs draw none.
        float orgX = fontSize / 4;
        for (int i = 0; i < player.bombs; i++)
        {
            GUI.Label(new Rect(orgX, Screen.height - bombOffsetY, bombSize, bombSize), player.bombImage);
            orgX += (bombSize / 2) + (fontSize / 2);
        }
    }

    /// <summary>
    /// Shows the round-end standings with NEXT ROUND and QUIT buttons for one player. Both buttons
    /// act only while GameData.Instance.gameOver is set.
    /// </summary>
    public static void DrawRoundOverUI(MultiplayerCamera camera, PlayerEgg player)
    {
        GUI.skin = player.dialogSkin;
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

		// Defaults to point totals. The two win-based modes switch both the text and the compared
		// numbers to win counts. N0 formatting adds group separators in the current culture.
		string playerPoints = player.score.ToString("N0") + " POINTS-";
		string opponentPoints = player.opponent.score.ToString("N0") + " POINTS-";
		int playerScore = player.score;
		int opponentScore = player.opponent.score;

		if (GameData.Instance.mpGame.gameMode == GameMode.EggBomber || GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding) {
			playerPoints = player.winCount.ToString ("N0") + " WINS-";
			opponentPoints = player.opponent.winCount.ToString ("N0") + " WINS-";
			playerScore = player.winCount;
			opponentScore = player.opponent.winCount;
		}

        // The tie text is the fallback when neither number is larger. A strict lead replaces it
        // with a 1st line and a 2nd line, leader first.
        string leader = "Tie: <color=#42c3ff>PLAYER " + (player.playerNum + 1) + "</color> -" + playerPoints;
        leader += "\nTie: <color=#ff4242>PLAYER " + (player.opponent.playerNum + 1) + "</color> -" + opponentPoints;
        // Colours follow the HUD scheme: the playerNum 1 side uses #ff4242 for itself and #42c3ff
        // for the opponent, and the other side the reverse. Example: playerNum 0 with 3 wins
        // against 1 reads 1st: PLAYER 1 -3 WINS- then 2nd: PLAYER 2 -1 WINS-.
        if (player.playerNum == 1)
        {
            GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2, Screen.height / 2));

			if (playerScore > opponentScore)
            {
                leader = "1st: <color=#ff4242>PLAYER " + (player.playerNum + 1) + "</color> -" + playerPoints;
                leader += "\n2nd: <color=#42c3ff>PLAYER " + (player.opponent.playerNum + 1) + "</color> -" + opponentPoints;
            }
			else if (opponentScore > playerScore)
            {
                leader = "1st: <color=#42c3ff>PLAYER " + (player.opponent.playerNum + 1) + "</color> -" + opponentPoints;
                leader += "\n2nd: <color=#ff4242>PLAYER " + (player.playerNum + 1) + "</color> -" + playerPoints;
            }
        }
        else
        {
            if (playerScore > opponentScore)
            {
                leader = "1st: <color=#42c3ff>PLAYER " + (player.playerNum + 1) + "</color> -" + playerPoints;
                leader += "\n2nd: <color=#ff4242>PLAYER " + (player.opponent.playerNum + 1) + "</color> -" + opponentPoints;
            }
            else if (opponentScore > playerScore)
            {
                leader = "1st: <color=#ff4242>PLAYER " + (player.opponent.playerNum + 1) + "</color> -" + opponentPoints;
                leader += "\n2nd: <color=#42c3ff>PLAYER " + (player.playerNum + 1) + "</color> -" + playerPoints;
            }
        }

        // Adds the win condition under the standings. First-to modes quote roundsToWin and
        // total-score modes quote roundsTotal. Any other mode adds nothing.
        if (GameData.Instance.mpGame.gameMode == GameMode.EggBomber)
        {
            leader += "\n<size=" + fontSize * 0.75f + ">(FIRST TO " + GameData.Instance.mpGame.roundsToWin + " WINS)</size>";
        }
        else if (GameData.Instance.mpGame.gameMode == GameMode.TopScore)
        {
            leader += "\n<size=" + fontSize * 0.75f + ">(HIGHEST AFTER " + GameData.Instance.mpGame.roundsTotal + " ROUNDS WINS)</size>";
        }
        else if (GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab)
        {
            leader += "\n<size=" + fontSize * 0.75f + ">(HIGHEST AFTER " + GameData.Instance.mpGame.roundsTotal + " ROUNDS WINS)</size>";
        }
        else if (GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding)
        {
            leader += "\n<size=" + fontSize * 0.75f + ">(FIRST TO " + GameData.Instance.mpGame.roundsToWin + " WINS)</size>";
        }

        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        // Title and standings both sit below the screen centre. The standings start leadOffset
        // down, so they begin under the title line.
        ShadowAndOutline.DrawOutline(new Rect(0 + shadowOffset, Screen.height / 2 + roundOffset + shadowOffset, Screen.width, fontSize * 1.5f), "ROUND " + GameData.Instance.mpGame.round + " END!", GUI.skin.label, Color.black, Color.white, fontSize / 8,false,false);
        ShadowAndOutline.DrawOutline(new Rect(0 + shadowOffset, Screen.height / 2 + leadOffset + shadowOffset, Screen.width, fontSize * 6), leader, GUI.skin.label, Color.black, Color.white, fontSize / 8,false,true);

        GUI.skin.label.fontSize = (int)(fontSize * 1.15f);
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        // Each button is built in three layers. First the camera's button image is drawn as a
        // label centred in the button rect, then a GUI.Button in the label style takes the click,
        // then ShadowAndOutline draws the caption again over it. On a 1024-pixel-tall screen,
        // buttonWidth 266 and imageWidth 202 give the image an inset of 133 - 101 = 32 pixels.
        GUI.Label(new Rect(Screen.width / 2 - buttonWidth - buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // GUI.Button returns true on the click frame, and the gameOver check keeps the button
        // inert outside the round-over state. gameOver is cleared before the round advances, so a
        // later press does nothing until gameOver is set again.
        if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-NEXT ROUND-</color>", GUI.skin.label) && GameData.Instance.gameOver)
        {
            GameData.Instance.gameOver = false;
            GameData.Instance.mpGame.round++;
            camera.confirmSound.Play ();
            camera.ResetGame();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-NEXT ROUND-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);


        GUI.Label(new Rect(Screen.width / 2 + buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // QUIT is also gated on gameOver and calls ResetMultiplayer(true) before ResetGame. Unlike
        // NEXT ROUND, it leaves the round number unchanged.
        if(GUI.Button(new Rect(Screen.width/2 + buttonSpace, Screen.height/2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-QUIT-</color>", GUI.skin.label) && GameData.Instance.gameOver)
        {
            GameData.Instance.gameOver = false;
            camera.confirmSound.Play ();
            camera.ResetMultiplayer(true);
            camera.ResetGame();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 + buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-QUIT-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
    }

    /// <summary>
    /// Shows the win, lose or draw title for one player, plus PLAY AGAIN and BACK.
    /// </summary>
    public static void DrawGameOverUI(MultiplayerCamera camera, PlayerEgg player)
    {
        GUI.skin = player.dialogSkin;
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        if (player.playerNum == 1)
        {
            GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2, Screen.height / 2));
        }
        // The win texture is the default. A lower own count picks the lose texture and an equal
        // count picks the draw texture. Win-based modes compare winCount, and FriendlyEggGrab and
        // TopScore compare score. Each side sees its own result, so 2 wins against 3 shows lose on
        // one half and win on the other.
        Texture2D title = camera.winTexture;
        int playerScore = player.winCount;
        int opponentScore = player.opponent.winCount;
        if(GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab || GameData.Instance.mpGame.gameMode == GameMode.TopScore)
        {
            playerScore = player.score;
            opponentScore = player.opponent.score;
        }
        if (playerScore < opponentScore)
            title = camera.loseTexture;

        else if (playerScore == opponentScore)
            title = camera.drawTexture;

        // The title is centred horizontally, with its top titleOffset below the screen centre.
        GUI.DrawTexture(new Rect(Screen.width / 2 - titleWidth / 2, Screen.height / 2 + titleOffset, titleWidth, titleHeight), title);


        GUI.skin.label.fontSize = (int)(fontSize * 1.15f);
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        GUI.Label(new Rect(Screen.width / 2 - buttonWidth - buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // PLAY AGAIN is gated on gameOver like the round-over buttons. It increments round before
        // ResetMultiplayer(true) and ResetGame run.
        if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-PLAY AGAIN-</color>", GUI.skin.label) && GameData.Instance.gameOver)
        {
            GameData.Instance.gameOver = false;
            GameData.Instance.mpGame.round++;
            camera.confirmSound.Play ();
            camera.ResetMultiplayer(true);
            camera.ResetGame();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-PLAY AGAIN-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);


        GUI.Label(new Rect(Screen.width / 2 + buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // BACK has no state gate and hands control straight to camera.GoBack.
        if (GUI.Button(new Rect(Screen.width / 2 + buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-BACK-</color>", GUI.skin.label))
        {
            camera.GoBack();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 + buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-BACK-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
    }

    /// <summary>
    /// Draws the pause screen for one player: a title, that player's sensitivity stepper and a QUIT
    /// button.
    /// </summary>
    public static void DrawPauseUI(MultiplayerCamera camera, PlayerEgg player)
    {
        GUI.skin = player.dialogSkin;
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        // Only the playerNum 0 side draws -PAUSED-. The playerNum 1 side is only rotated.
        if (player.playerNum == 1)
        {
            GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2, Screen.height / 2));
        }
        else
        {
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            ShadowAndOutline.DrawShadow(new Rect(0, Screen.height / 2 - fontSize, Screen.width, fontSize * 2), "-PAUSED-", GUI.skin.label, Color.white, Color.black, new Vector2(fontSize / 8, fontSize / 8));
        }

        // Each player edits its own value: playerNum 0 reads and writes sensitivity1, and any
        // other playerNum uses sensitivity2.
        float currentSensitivity = 0;
        if (player.playerNum == 0)
        {
            currentSensitivity = GameData.Instance.sensitivity1;
        }
        else
        {
            currentSensitivity = GameData.Instance.sensitivity2;
        }

        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        // The stepper row is a minus button, a label and a plus button, centred as a block of
        // width fontSize * 2 + imageWidth * 1.6 + buttonSize / 4. On a 1024-pixel-tall screen that
        // is 60 + 323.2 + 22 = 405.2 pixels.
        float customWidth = fontSize * 2 + (imageWidth * 1.6f) + (buttonSize / 4);
        float buttonOriginX = (Screen.width / 2 - customWidth / 2);
        if (GUI.Button(new Rect(buttonOriginX, Screen.height / 2 + pauseOffset, buttonSize, buttonSize), "-", GUI.skin.label))
        {
            camera.clickSound.Play ();
            // The lowest value is 0.1, and at or below it a press only plays the click. The clamp
            // catches results under 0.05: 0.12 steps to 0.02 and is raised to 0.1. The value is
            // saved only when it changes.
            if (currentSensitivity > 0.1f)
            {
                currentSensitivity -= 0.1f;
                if (currentSensitivity < 0.05f)
                {
                    currentSensitivity = 0.1f;
                }

                if (player.playerNum == 0)
                {
                    GameData.Instance.sensitivity1 = currentSensitivity;
                }
                else
                {
                    GameData.Instance.sensitivity2 = currentSensitivity;
                }
                GameData.Instance.SaveData();
            }
        }
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height / 2 + pauseOffset, buttonSize, buttonSize), "-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        // The label starts fontSize plus a quarter of buttonSize right of the minus button's left
        // edge and is imageWidth * 1.5 wide. Its text shows one decimal, so 0.12 reads 0.1.
        buttonOriginX = buttonOriginX + fontSize + (buttonSize / 4);
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height / 2 + pauseOffset, imageWidth * 1.5f, buttonSize), "Control Sensitivity:\n" + currentSensitivity.ToString("0.0"), GUI.skin.label, Color.black, Color.white, fontSize / 8, false, false);

        // Places the plus button so that its right edge ends fontSize + imageWidth * 1.6 past the
        // label's left edge.
        buttonOriginX = buttonOriginX + fontSize + (imageWidth * 1.6f) - buttonSize;
        if (GUI.Button(new Rect(buttonOriginX, Screen.height / 2 + pauseOffset, buttonSize, buttonSize), "+", GUI.skin.label))
        {
            camera.clickSound.Play ();
            // The highest value is 5. A step that overshoots, such as 4.95 to 5.05, is clamped
            // back to 5, and at 5 a press only plays the click.
            if (currentSensitivity < 5)
            {
                currentSensitivity += 0.1f;
                if (currentSensitivity > 5)
                {
                    currentSensitivity = 5;
                }

                if (player.playerNum == 0)
                {
                    GameData.Instance.sensitivity1 = currentSensitivity;
                }
                else
                {
                    GameData.Instance.sensitivity2 = currentSensitivity;
                }
                GameData.Instance.SaveData();
            }
        }
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height / 2 + pauseOffset, buttonSize, buttonSize), "+", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        
        GUI.skin.label.fontSize = (int)(fontSize * 1.15f);
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        GUI.Label(new Rect(Screen.width / 2 - buttonWidth/2 + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // QUIT acts only while paused. It clears the pause and sets Time.timeScale and
        // AudioListener.volume back to 1 before the reset calls.
        if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth/2, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-QUIT-</color>", GUI.skin.label) && GameData.Instance.paused)
        {
            GameData.Instance.paused = false;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            camera.confirmSound.Play ();
            camera.ResetMultiplayer(true);
            camera.ResetGame();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - buttonWidth / 2, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-QUIT-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
    }
    
    /// <summary>
    /// Draws the pre-game menu for one player: waiting text, the mode caption, the sensitivity
    /// stepper, SET RULES and BACK. The player who opened the rules panel also gets the panel drawn
    /// on top.
    /// </summary>
    public static void DrawMainUI(MultiplayerCamera camera, PlayerEgg player)
    { 
        GUI.skin = player.dialogSkin;
        GUI.skin.label.fontSize = (int)(fontSize * .7f);
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;

        // While a panel is open, every control drawn before GUI.enabled is set back to true is
        // disabled, on both players' copies of the menu.
        if (rulesShown1 || rulesShown2)
            GUI.enabled = false;

        if (player.playerNum == 1)
        {
            GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width / 2, Screen.height / 2));

            // Same waiting message and placement as the in-round HUD, so it stays in one spot when
            // play begins.
            if (player.touchingNest && !player.opponent.touchingNest)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height / 2 + labelOffset + shadowOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>Waiting for Player 1.</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#ff4242>Waiting for Player 1</color></size>");
            }
        }
        else
        {
            if (player.touchingNest && !player.opponent.touchingNest)
            {
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(0 + shadowOffset, Screen.height / 2 + labelOffset + shadowOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=black>Waiting for Player 2.</color></size>");
                GUI.Label(new Rect(0, Screen.height / 2 + labelOffset + fontSize, Screen.width, fontSize * 1.5f), "<size=" + fontSize * 0.7f + "><color=#42c3ff>Waiting for Player 2</color></size>");
            }

            // The mode caption appears only on the playerNum 0 side and only while neither player
            // is on the nest. If gameMode matches none of the four modes, text stays null.
            if (!player.touchingNest && !player.opponent.touchingNest)
            {
                Texture2D text = null;
                if (GameData.Instance.mpGame.gameMode == GameMode.EggBomber)
                    text = camera.eggBomberText;

                if (GameData.Instance.mpGame.gameMode == GameMode.TopScore)
                    text = camera.topScoreText;

                if (GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab)
                    text = camera.friendlyGrabText;

                if (GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding)
                    text = camera.lastEggText;

                // The caption texture is centred on the screen at labelWidth by labelHeight.
                GUI.DrawTexture(new Rect(Screen.width / 2 - labelWidth / 2, Screen.height / 2 - labelHeight / 2, labelWidth, labelHeight), text);
            }
        }

        float currentSensitivity = 0;
        if(player.playerNum == 0)
        {
            currentSensitivity = GameData.Instance.sensitivity1;
        }
        else
        {
            currentSensitivity = GameData.Instance.sensitivity2;
        }

        GUI.skin.label.fontSize = fontSize;
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        float customWidth = fontSize * 2 + (imageWidth * 1.6f) + (buttonSize / 4);
        float buttonOriginX = (Screen.width / 2 - customWidth / 2);
        // Same stepper as the pause screen, with the same 0.1 to 5 range and save-on-change. Here
        // it sits fontSize * 3 above the bottom edge instead of below the centre.
        if (GUI.Button(new Rect(buttonOriginX, Screen.height - fontSize * 3, buttonSize, buttonSize), "-", GUI.skin.label))
        {
            camera.clickSound.Play ();
            if (currentSensitivity > 0.1f)
            {
                currentSensitivity -= 0.1f;
                if(currentSensitivity < .05f)
                {
                    currentSensitivity = 0.1f;
                }

                if (player.playerNum == 0)
                {
                    GameData.Instance.sensitivity1 = currentSensitivity;
                }
                else
                {
                    GameData.Instance.sensitivity2 = currentSensitivity;
                }
                GameData.Instance.SaveData();
            }
        }
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height - fontSize * 3, buttonSize, buttonSize), "-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        buttonOriginX = buttonOriginX + fontSize + (buttonSize / 4);
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height - fontSize * 3, imageWidth * 1.5f, buttonSize), "Control Sensitivity:\n" + currentSensitivity.ToString("0.0"), GUI.skin.label, Color.black, Color.white, fontSize / 8, false, false);

        buttonOriginX = buttonOriginX + fontSize + (imageWidth * 1.6f) - buttonSize;
        if (GUI.Button(new Rect(buttonOriginX, Screen.height - fontSize * 3, buttonSize, buttonSize), "+", GUI.skin.label))
        {
            camera.clickSound.Play ();
            if (currentSensitivity < 5)
            {
                currentSensitivity += 0.1f;
                if (currentSensitivity > 5)
                {
                    currentSensitivity = 5;
                }

                if (player.playerNum == 0)
                {
                    GameData.Instance.sensitivity1 = currentSensitivity;
                }
                else
                {
                    GameData.Instance.sensitivity2 = currentSensitivity;
                }
                GameData.Instance.SaveData();
            }
        }
        ShadowAndOutline.DrawOutline(new Rect(buttonOriginX, Screen.height - fontSize * 3, buttonSize, buttonSize), "+", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        GUI.skin.label.fontSize = (int)(fontSize * 1.15f);
        GUI.skin.label.alignment = TextAnchor.UpperCenter;

        GUI.Label(new Rect(Screen.width / 2 - buttonWidth - buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        // Opens the panel for the pressing player only if the other player's panel is not already
        // open, so this button never sets both flags. The current game is taken into mpGame for
        // editing.
        if (GUI.Button(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-SET RULES-</color>", GUI.skin.label))
        {
            camera.clickSound.Play ();
            mpGame = GameData.Instance.mpGame;
            if (player.playerNum == 0 && !rulesShown2)
                rulesShown1 = true;

            if (player.playerNum == 1 && !rulesShown1)
                rulesShown2 = true;
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - buttonWidth - buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-SET RULES-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        GUI.Label(new Rect(Screen.width / 2 + buttonSpace + (buttonWidth / 2 - imageWidth / 2), Screen.height / 2 + buttonOffset + (fontSize) - imageHeight / 2, imageWidth, buttonHeight), camera.buttonImage);
        if (GUI.Button(new Rect(Screen.width / 2 + buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-BACK-</color>", GUI.skin.label))
        {
            camera.GoBack();
        }

        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 + buttonSpace, Screen.height / 2 + buttonOffset, buttonWidth, buttonHeight), "-BACK-", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);

        // Re-enables the GUI before drawing the panel, so the panel's own buttons respond.
        GUI.enabled = true;

        // The panel is drawn only on the side of the player who opened it, and after the menu, so
        // it covers the menu.
        if (rulesShown1 && player.playerNum == 0)
            DrawRules(camera);
        if (rulesShown2 && player.playerNum == 1)
            DrawRules(camera);
    }

    /// <summary>
    /// Draws the rules overlay: a full-screen shade, a back button, the panel image, its title and
    /// one box per mode. The back button ends editing for both players: it resets round to 1,
    /// stores mpGame back into GameData.Instance.mpGame and clears both flags.
    /// </summary>
    static void DrawRules(MultiplayerCamera camera)
    {

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), camera.shadeImg);

        // Placed at the right end of a hudWidth-wide band centred on the screen, a quarter button
        // above hudOffsetY, using the skin's IAPBackButton style.
        if (GUI.Button(new Rect(Screen.width/2 + hudWidth/2 - buttonSize, hudOffsetY - buttonSize/4, buttonSize, buttonSize), string.Empty, "IAPBackButton"))
        {
            camera.backSound.Play ();
            mpGame.round = 1;
            GameData.Instance.mpGame = mpGame;
            rulesShown1 = false;
            rulesShown2 = false;
        }

        GUI.DrawTexture(new Rect(Screen.width / 2 - rulesWidth / 2, Screen.height / 2 - rulesHeight / 2, rulesWidth, rulesHeight), camera.rulesImg);

        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - rulesWidth / 2, Screen.height / 2 - rulesHeight / 2, rulesWidth, fontSize * 2), "<size=" + fontSize * 0.85 + ">RULES</size>", GUI.skin.label, Color.black, Color.white, fontSize / 8, false, false);

        // Boxes stack downward from ruleButtonOffsetY below the panel top, ruleButtonDistance
        // apart. On a 1024-pixel-tall screen the panel is 560 tall and the four boxes start 65,
        // 175, 285 and 395 pixels below its top.
        int y = Screen.height / 2 - rulesHeight / 2 + ruleButtonOffsetY;
        DrawRuleBox(y, GameMode.TopScore, camera);
        y += ruleButtonDistance;
        DrawRuleBox(y, GameMode.LastEggStanding, camera);
        y += ruleButtonDistance;
        DrawRuleBox(y, GameMode.EggBomber, camera);
        y += ruleButtonDistance;
        DrawRuleBox(y, GameMode.FriendlyEggGrab, camera);
    }

    /// <summary>
    /// Draws one mode's box as a clickable area with its description drawn over it. A click on an
    /// unselected mode selects it. Clicks on the selected mode, drawn in the RulesButton style,
    /// step its stored round count.
    /// </summary>
    static void DrawRuleBox(int y, GameMode mode, MultiplayerCamera camera)
    {

        if (mpGame.gameMode != mode)
        {
            // The label style with no text makes this a bare click area until the mode is
            // selected.
            if (GUI.Button(new Rect(Screen.width / 2 - ruleButtonWidth / 2, y, ruleButtonWidth, ruleButtonHeight), string.Empty, GUI.skin.label))
            {
                camera.clickSound.Play ();
                mpGame.gameMode = mode;
                // Loads the count saved for that mode and sets roundsToWin to a majority.
                // roundsTotal / 2 is integer division, so 5 gives 2 and then 3.
                mpGame.roundsTotal = GameData.Instance.modeSettings[mode];
                mpGame.roundsToWin = Mathf.FloorToInt((mpGame.roundsTotal / 2)) + 1;
            }
        }
        else
        {
            if (GUI.Button(new Rect(Screen.width / 2 - ruleButtonWidth / 2, y, ruleButtonWidth, ruleButtonHeight), string.Empty, "RulesButton"))
            {
                camera.clickSound.Play ();
                // Score modes step through 1, 2, 3, 4, 5 and then wrap to 1. Here roundsToWin
                // equals roundsTotal.
                if (mode == GameMode.TopScore || mode == GameMode.FriendlyEggGrab)
                {
                    GameData.Instance.modeSettings[mode]++;
                    if (GameData.Instance.modeSettings[mode] > 5)
                        GameData.Instance.modeSettings[mode] = 1;

                    mpGame.roundsTotal = GameData.Instance.modeSettings[mode];
                    mpGame.roundsToWin = mpGame.roundsTotal;
                }
                else
                {
                    // Starting from an odd count, the steps run 1, 3, 5, 7, 9, and 11 wraps to 1.
                    // A count of 7 gives roundsToWin 7 / 2 + 1 = 4. The new count is saved for
                    // both branches.
                    GameData.Instance.modeSettings[mode] += 2;
                    if (GameData.Instance.modeSettings[mode] > 9)
                    {
                        GameData.Instance.modeSettings[mode] = 1;
                    }

                    mpGame.roundsTotal = GameData.Instance.modeSettings[mode];
                    mpGame.roundsToWin = Mathf.FloorToInt((mpGame.roundsTotal / 2)) + 1;
                }
                GameData.Instance.SaveData();
            }
        }

        // Computed from the stored setting rather than from mpGame, so the text matches the count
        // GetBestOfString marks. A stored 5 gives First to 3.
        int roundWinTotal = Mathf.FloorToInt((GameData.Instance.modeSettings[mode] / 2)) + 1;

        // Each mode builds a title line with the best-of row, then a smaller description and win
        // rule. desc stays empty for any other mode.
        string desc = string.Empty;
        if (mode == GameMode.EggBomber)
        {
            desc = "EGG BOMBER " + GetBestOfString(mode);
            desc += "\n<size=" + fontSize * 0.65f + ">It's a deathmatch and only bombs are allowed!";
            desc += "\n(First to " + roundWinTotal + " wins)</size>";
        }
        if (mode == GameMode.TopScore)
        {
            desc = "TOP SCORE " + GetBestOfString(mode);
            desc += "\n<size=" + fontSize * 0.65f + ">Compete for the best score.";
            desc += "\n(Highest total score after " + GameData.Instance.modeSettings[mode] + " rounds wins)</size>";
        }
        if (mode == GameMode.FriendlyEggGrab)
        {
            desc = "FRIENDLY EGG GRAB " + GetBestOfString(mode);
            desc += "\n<size=" + fontSize * 0.65f + ">60 seconds! Grab those friendly eggs!";
            desc += "\n(Highest total score after " + GameData.Instance.modeSettings[mode] + " rounds wins)</size>";
        }
        if (mode == GameMode.LastEggStanding)
        {
            desc = "LAST EGG STANDING " + GetBestOfString(mode);
            desc += "\n<size=" + fontSize * 0.65f + ">First egg to die loses.";
            desc += "\n(First to " + roundWinTotal + " wins)</size>";
        }
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        // The text spans the full panel width and is nudged fontSize * 0.2 down from the box top.
        ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - rulesWidth / 2, y + fontSize * 0.2f, rulesWidth, ruleButtonHeight), "<size=" + fontSize * 0.8 + ">" + desc + "</size>", GUI.skin.label, Color.black, Color.white, fontSize / 8, false, false);
    }

    /// <summary>
    /// Builds the best-of row for a mode and marks the stored count with dashes. Score modes list 1
    /// to 5, and the other modes list the odd counts 1 to 9. For EggBomber with 3 stored, the
    /// result is (BEST OF 1 -3- 5 7 9 ). A stored value outside the list is not marked.
    /// </summary>
    private static string GetBestOfString(GameMode mode)
    {
        string returnString = "(BEST OF ";
        int currentBestOf = GameData.Instance.modeSettings[mode];
        if (mode == GameMode.TopScore || mode == GameMode.FriendlyEggGrab)
        {
            for (int i = 1; i < 6; i++)
            {
                if (currentBestOf != i)
                {
                    returnString += i.ToString() + " ";
                }
                else
                {
                    returnString += "-" + i + "- ";
                }
            }
        }
        else
        {
            for (int i = 1; i < 11; i += 2)
            {
                if (currentBestOf != i)
                {
                    returnString += i.ToString() + " ";
                }
                else
                {
                    returnString += "-" + i + "- ";
                }
            }
        }

        returnString += ")";
        return returnString;
    }
}
