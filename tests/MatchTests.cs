/*
 * Drives whole matches of the room scene through the test host and checks what the game shows or
 * stores: roles and starting stats, the clock and night, team counts and the end messages when
 * players leave, hunger and hp, the spy task, voting, chat and message expiry. Each test starts
 * one or more matches with Match, then reads the singleton managers' mInstance fields and the
 * printed log. Time moves only through Host.Run and Host.Frame, so each assertion sits between
 * runs picked to fall on either side of a timed event. Because Match resets the kit, any manager
 * reference kept from an earlier match is fetched again after a later one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Team = PunTeams.Team;

// The match in the room scene, with this client as master and nine players seated by the host,
// which plays their clients' part (their role comes back through their characters' streams).
public class MatchTests
{
	// Seeds of the engine's Random, taken just before the room fills, that give this client the team;
	// the players join that many seconds apart.
	static RENetworkCharacter Match(Team team, float apart = 0)
	{
		// Resetting first lets a test call Match again and begin from an empty host; references
		// kept from the previous match are not reused after this.
		TestKit.Fresh();
		Scenes.Register();
		Program.Start(Scenes.Room);
		// Seats P1 to P9, making ten players with this client, and runs the host for apart seconds
		// after each seat (zero by default).
		for (int i = 1; i < 10; i++)
		{
			// Robber, and any team other than cop and spy, uses seed 0.
			if (i == 9) Random.InitState(team == Team.cop ? 14 : team == Team.spy ? 24 : 0);
			Program.Execute("seat P" + i);
			Host.Run(apart);
		}
		var me = JBRoomLogic.mInstance.localCharacter;
		// Fails at once if the seed did not give the wanted team, so no later assertion runs
		// against the wrong role.
		Assert.Equal(team, me.playerAttributes.team);
		return me;
	}

	/// <summary>
	/// Searches every character in the scene, the local one included, and keeps those whose team
	/// attribute matches.
	/// </summary>
	static RENetworkCharacter[] Of(Team team) => Object.FindObjectsOfType<RENetworkCharacter>().Where(c => c.playerAttributes.team == team).ToArray();

	/// <summary>
	/// Counts whole printed lines equal to line after trimming; the count covers everything printed
	/// since the last reset, so tests compare against running totals.
	/// </summary>
	static int Count(string line) => TestKit.Printed.Split('\n').Count(l => l.Trim() == line);

	static string Tip => UIGameManager.mInstance.tipText.text;

	static string Chat => UIMessageManager.mInstance.chatMsgText.text;

	static void Click(string path) => Program.Execute("click Canvas(Game)/" + path);

	[Fact]
	public void MatchGivesRolesRunsTheClockAndEndsAtTimeOut()
	{
		var me = Match(Team.robber);
		var all = Object.FindObjectsOfType<RENetworkCharacter>();
		Assert.Equal(10, all.Length);
		Assert.Same(JBRoomLogic.mInstance.localPlayer, me.gameObject);
		Assert.True(me.photonView.isMine);
		Assert.Equal(PhotonNetwork.playerName, me.playerAttributes.name);
		// Ten characters (nine seated plus this client) split into one cop, one spy and eight
		// robbers.
		Assert.Equal(new[] { 1, 1, 8 }, new[] { Team.cop, Team.spy, Team.robber }.Select(t => Of(t).Length));
		var data = JBXmlReader.mInstance;
		foreach (var c in all)
		{
			var a = c.playerAttributes;
			// Indexed by the team's integer value: 1 selects copBaseData, 2 robberBaseData, 3
			// spyBaseData, and 0 has no base data.
			var b = new[] { null, data.copBaseData, data.robberBaseData, data.spyBaseData }[(int)a.team];
			// Each character's name and id come from its view's owner and view id, and every stat
			// starts equal to its team's base data.
			Assert.Equal((c.photonView.owner.name, c.photonView.viewID, b.hp, b.hunger, b.damage, b.defense, b.speed), (a.name, a.id, a.hp, a.hunger, a.damage, a.defense, a.speed));
		}

		var g = JBNetworkGlobalInfo.mInstance;
		Assert.True(g.isPlaying);
		Assert.Equal(UserdataController.GetDefaultRoomTime(), g.remainTime);
		Assert.True(g.isNight);
		// Night still holds at 1195 seconds and is over ten seconds later; pastTime is checked
		// against a window rather than one exact value.
		Host.Run(1195f);
		Assert.True(g.isNight);
		Host.Run(10f);
		Assert.False(g.isNight);
		Assert.InRange(g.pastTime, 1195, 1220);
		// remainTime and pastTime always add up to the default room time here.
		Assert.Equal(UserdataController.GetDefaultRoomTime() - g.pastTime, g.remainTime);

		// With three seconds left the end tip is still hidden after two seconds, and after four
		// the time out has ended the match.
		g.remainTime = 3;
		Host.Run(2f);
		Assert.False(UIGameManager.mInstance.generalTipNode.activeSelf);
		Host.Run(2f);
		Assert.False(g.isPlaying);
		Assert.Equal("Time out, and Game over!", UIGameManager.mInstance.generalTipText.text);
		Assert.Equal("Back to Lobby", UIGameManager.mInstance.generalTipBtnText.text);
		// The button leaves the room at once, but the lobby scene is loaded only after more host
		// time.
		Click("UIGameManager/generalTipNode/generalTipBtn");
		Assert.Null(PhotonNetwork.room);
		Host.Run(5f);
		Assert.Equal(Scenes.Lobby, Host.loadedLevelName);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void TeamsAreCountedAndLeavingEndsTheMatch()
	{
		var me = Match(Team.cop);
		var local = JBLocalGlobalInfo.mInstance;
		// Team counts and names in JBLocalGlobalInfo are read only after a few seconds of host
		// time.
		Host.Run(4f);
		var spy = Of(Team.spy)[0].playerAttributes.name;
		Assert.Equal((1, 1, 8, me.playerAttributes.name, spy), (local.copNum, local.spyNum, local.robberNum, local.copName, local.spyName));
		// The robber name list holds the eight robbers plus the spy; both sides are sorted because
		// their order is not fixed.
		Assert.Equal(Of(Team.robber).Select(c => c.playerAttributes.name).Append(spy).OrderBy(n => n), local.robberNamelist.OrderBy(n => n));
		// Removing all eight robbers drops robberNum to 0 and ends the match within five seconds.
		foreach (var c in Of(Team.robber)) PhotonServer.RemovePlayer(c.photonView.owner);
		Host.Run(5f);
		Assert.Equal(0, local.robberNum);
		Assert.Equal("All the robbers left the room. Game over!", UIGameManager.mInstance.generalTipText.text);
		Assert.False(JBNetworkGlobalInfo.mInstance.isPlaying);

		// Players joining 3.5 seconds apart still get roles; as a robber here, losing both the cop
		// and the spy ends the match.
		Match(Team.robber, 3.5f);
		PhotonServer.RemovePlayer(Of(Team.cop)[0].photonView.owner);
		PhotonServer.RemovePlayer(Of(Team.spy)[0].photonView.owner);
		Host.Run(5f);
		Assert.Equal("Both the cop and the spy left the room. Game over!", UIGameManager.mInstance.generalTipText.text);

		me = Match(Team.spy);
		// As spy, every other character's owner leaves, and the end message names this client the
		// winner.
		foreach (var c in Object.FindObjectsOfType<RENetworkCharacter>()) if (c != me) PhotonServer.RemovePlayer(c.photonView.owner);
		Host.Run(5f);
		Assert.Equal("All the other players left the room. You win!", UIGameManager.mInstance.generalTipText.text);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void HungerFallsHpRecoversAndTheHeartBeats()
	{
		var a = Match(Team.robber).playerAttributes;
		a.hp = 10;
		// From hp 10 the robber reaches hp 15 after 5.2 seconds with no heartbeat yet; one
		// heartbeat has played by 6.2 seconds.
		Host.Run(5.2f);
		Assert.Equal((15, 0), (a.hp, Count("[Sound] heartbeat")));
		Host.Run(1f);
		Assert.Equal(1, Count("[Sound] heartbeat"));
		// At 61 seconds in total hp is between 60 and 70, hunger is 90 and two heartbeats have
		// played; the next 20 seconds change neither hunger nor hp.
		Host.Run(54.8f);
		var hp = a.hp;
		Assert.InRange(hp, 60, 70);
		Assert.Equal((90, 2), (a.hunger, Count("[Sound] heartbeat")));
		Host.Run(20f);
		Assert.Equal((90, hp), (a.hunger, a.hp));
		a.hunger = 10;
		// The short run lets the hunger sound for the forced value 10 settle before the count is
		// taken; 16.5 more seconds add two hunger sounds while hunger stays at 10.
		Host.Run(0.1f);
		var sounds = Count("[Sound] hunger");
		Host.Run(16.5f);
		Assert.Equal((10, sounds + 2), (a.hunger, Count("[Sound] hunger")));

		a = Match(Team.cop).playerAttributes;
		a.hp = 100;
		a.hunger = 50;
		Host.Run(3.2f);
		// A cop at hp 100 reaches 115 after 3.2 seconds, so recovery is not capped at 100 here.
		Assert.Equal(115, a.hp);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void SpyTaskIsPublishedCountedDownAndFinishedOrExposed()
	{
		var me = Match(Team.spy);
		var task = UITaskManager.mInstance;
		var g = JBNetworkGlobalInfo.mInstance;
		var data = JBXmlReader.mInstance;
		Host.Run(299f);
		// The task is still hidden at 299 seconds and published by 300.1; its text, task and
		// starting countdown come from JBXmlReader's lists at g.taskIndex.
		Assert.False(task.taskContentText.gameObject.activeSelf);
		Host.Run(1.1f);
		int time = data.taskTimeList[g.taskIndex];
		Assert.Equal("Spy Task : \n" + data.spyTaskList[g.taskIndex] + " in " + time + " seconds.", Tip);
		Assert.Equal(time.ToString(), task.taskTimeText.text);
		int defense = me.playerAttributes.defense;
		// A wrong index leaves the countdown running; only the current index finishes the task.
		task.TaskFinishCheck(g.taskIndex + 1);
		Assert.True(task.taskTimeText.gameObject.activeSelf);
		task.TaskFinishCheck(g.taskIndex);
		Assert.Equal("Task finished!\n\ndefense + 10%", Tip);
		// Defense gains a tenth, cut down by the int cast: 25 becomes 25 + 2 = 27.
		Assert.Equal(defense + (int)(defense * 0.1f), me.playerAttributes.defense);
		Assert.False(task.taskTimeText.gameObject.activeSelf || task.taskContentText.gameObject.activeSelf);

		Host.Run(320f);
		time = data.taskTimeList[g.taskIndex];
		Assert.StartsWith("Spy Task : \n" + data.spyTaskList[g.taskIndex], Tip);
		while (task.taskTimeText.text != "9") Host.Frame();
		// Frames are stepped one at a time until the countdown reads 9; by then it is red, three
		// warning sounds have played and the vote button is up.
		Assert.Equal(Color.red, task.taskTimeText.color);
		Assert.Equal(3, Count("[Sound] spyWillExposed"));
		Assert.True(UIVoteManager.mInstance.voteBtn.gameObject.activeSelf);
		// Ten seconds later the countdown has run out: seven warning sounds in total, the spy
		// exposed with the spy skin, and voting hidden.
		Host.Run(10f);
		Assert.Equal(7, Count("[Sound] spyWillExposed"));
		Assert.True(g.spyHasExposed);
		Assert.Equal("Skin_Spy", me.playerAttributes.skin);
		Assert.Equal("Sorry! The task failed! You are exposed. Robbers will find and kill you!", Tip);
		Assert.False(UIVoteManager.mInstance.voteBtn.gameObject.activeSelf);

		// The spy is a seated player: its client's finish and fail reach the others through JBRPC.
		foreach (var team in new[] { Team.robber, Team.cop })
		{
			Match(team);
			task = UITaskManager.mInstance;
			g = JBNetworkGlobalInfo.mInstance;
			Host.Run(301f);
			// As robber or cop, the task shows only in the red-labelled content text and never
			// opens the tip.
			Assert.Equal("<color=#FF0000>Spy Task : </color>" + data.robberTaskList[g.taskIndex] + ".", task.taskContentText.text);
			Assert.False(UIGameManager.mInstance.tipNode.activeSelf);
			if (team == Team.robber)
			{
				// Calling the RPC here plays the seated spy client's part of finishing its task.
				JBRPC.mInstance.SpyTaskFinish();
				Host.Run(0.5f);
				Assert.Equal("Spy task had been finished!", UIMessageManager.mInstance.systemMsgText.text);
				Assert.False(task.taskContentText.gameObject.activeSelf);
				Host.Run(301f);
				Assert.True(task.taskContentText.gameObject.activeSelf);
			}
			// A failed task exposes the spy; the tip wording depends on this client's team and the
			// vote button is hidden.
			JBRPC.mInstance.SpyTaskFail();
			Assert.Equal(team == Team.cop ? "The spy has been exposed! You need protect him!" : "The spy has been exposed! Find and kill him now!", Tip);
			Assert.False(UIVoteManager.mInstance.voteBtn.gameObject.activeSelf);
		}
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void VoteFindsTheSpyOrLocksAfterTwoWrongNames()
	{
		var me = Match(Team.robber);
		var vote = UIVoteManager.mInstance;
		// Any robber other than this client serves as a wrong name.
		var robber = Of(Team.robber).First(c => c != me).playerAttributes.name;
		Assert.True(vote.voteBtn.gameObject.activeSelf);
		// The button shows from the start but cannot be pressed; its fill is about half at 150
		// seconds, and it becomes pressable by 301.
		Assert.False(vote.voteBtn.interactable);
		Host.Run(150f);
		Assert.InRange(vote.voteFrontImage.fillAmount, 0.45f, 0.55f);
		Host.Run(151f);
		Assert.True(vote.voteBtn.interactable);
		// Vote 1: the prompt declines itself; two seated robbers name a robber.
		Click("UIVoteManager/voteBtn");
		// The prompt carries the initiator's name, and the button hides while the vote runs.
		Assert.Equal(me.playerAttributes.name + " initiate a vote to find out the spy. Do you want to Participate? Twice chances only!", vote.seekVoteText.text);
		Assert.False(vote.voteBtn.gameObject.activeSelf);
		// Two seated robbers' votes arrive through the RPC on this master client.
		JBRPC.mInstance.SubmitPlayerNameForVote(robber);
		JBRPC.mInstance.SubmitPlayerNameForVote(robber);
		// The prompt and name list are closed after about 15 seconds, and the result is given 15
		// seconds after that.
		Host.Run(15.2f);
		Assert.False(vote.seekVoteNode.activeSelf || vote.voteSelectNode.activeSelf);
		Host.Run(15f);
		Assert.Equal(robber + " got the most votes, but he is not the spy!", Tip);
		// A wrong name puts the button back disabled, starting another wait.
		Assert.True(vote.voteBtn.gameObject.activeSelf);
		Assert.False(vote.voteBtn.interactable);
		// Vote 2: nobody answers; each vote starts from an empty tally, and each bar runs out with its time.
		Host.Run(301f);
		// The prompt bar is about half full after 7.5 seconds, and with no answers the vote fails
		// by 30.5 seconds.
		Click("UIVoteManager/voteBtn");
		Host.Run(7.5f);
		Assert.InRange(vote.progressImage.fillAmount, 0.45f, 0.55f);
		Host.Run(23f);
		Assert.Equal("Vote failed!", Tip);
		// Vote 3: Yes; the names shown are a copy without the voter's, taken when the list opens, so
		// players leaving don't move the choice; the chosen name is submitted by itself and this
		// second decided vote locks voting.
		Host.Run(301f);
		// The earlier wrong result and the failed vote leave voting open; this vote is the second
		// one with a named result.
		Click("UIVoteManager/voteBtn");
		Click("UIVoteManager/seekVoteNode/Button(Yes)");
		var names = JBLocalGlobalInfo.mInstance.robberNamelist.Where(n => n != me.playerAttributes.name).ToArray();
		Assert.Equal(names, vote.nameText.Select(t => t.text));
		// Vote_3 is the third shown name, names[2].
		var other = names[2];
		Click("UIVoteManager/voteSelectNode/Votes/Vote_3");
		// names[0] and names[1] leave only after the choice is made.
		foreach (var p in PhotonNetwork.otherPlayers.Where(p => p.name == names[0] || p.name == names[1])) PhotonServer.RemovePlayer(p);
		Host.Run(7.5f);
		Assert.InRange(vote.progressImage2.fillAmount, 0.45f, 0.55f);
		Assert.DoesNotContain(names[1], JBLocalGlobalInfo.mInstance.robberNamelist);
		Host.Run(7.7f);
		Assert.False(vote.voteSelectNode.activeSelf);
		Host.Run(15f);
		Assert.Equal(other + " got the most votes, but he is not the spy!", Tip);
		// After the second named result the button stays hidden, even 301 seconds later.
		Assert.False(vote.voteBtn.gameObject.activeSelf);
		Host.Run(301f);
		Assert.False(vote.voteBtn.gameObject.activeSelf);

		// The spy: seated robbers name it.
		me = Match(Team.spy);
		// As spy, two seated robbers name this client; after 31 seconds it is exposed and voting
		// is closed.
		vote = UIVoteManager.mInstance;
		Host.Run(301f);
		Click("UIVoteManager/voteBtn");
		Click("UIVoteManager/seekVoteNode/Button(Yes)");
		JBRPC.mInstance.SubmitPlayerNameForVote(me.playerAttributes.name);
		JBRPC.mInstance.SubmitPlayerNameForVote(me.playerAttributes.name);
		Host.Run(31f);
		Assert.Equal("You got the most votes, so you are exposed now. Robbers will find and kill you!", Tip);
		Assert.Equal("Skin_Spy", me.playerAttributes.skin);
		Assert.True(JBNetworkGlobalInfo.mInstance.spyHasExposed);
		Assert.False(vote.voteBtn.gameObject.activeSelf);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void ChatSendsToAllAndTeamLinesOnlyToThatTeam()
	{
		// Before the roles are given, each character carries its owner's name.
		TestKit.Fresh();
		// Only P1 is seated, so the room never fills and no roles are given; both names then sit
		// in the robber name list.
		Scenes.Register();
		Program.Start(Scenes.Room);
		Program.Execute("seat P1");
		Host.Run(4f);
		Assert.Equal(new[] { PhotonNetwork.playerName, "P1" }.OrderBy(n => n), JBLocalGlobalInfo.mInstance.robberNamelist.OrderBy(n => n));
		Click("UIChatManager/Button(Chat)");
		Program.Execute("type Canvas(Game)/UIChatManager/chatNode/InputField(Chat) hello");
		Click("UIChatManager/chatNode/Button(Send)");
		// This client's own lines are shown with the prefix "You :".
		Assert.Equal("You :hello", Chat);

		Match(Team.cop);
		var chat = UIChatManager.mInstance;
		Click("UIChatManager/Button(Chat)");
		// A cop's chat offers the All and Spy toggles but no Cop toggle.
		Assert.Equal((true, true, false), (chat.allToggle.activeSelf, chat.spyToggle.activeSelf, chat.copToggle.activeSelf));
		Program.Execute("type Canvas(Game)/UIChatManager/chatNode/InputField(Chat) you shit");
		Click("UIChatManager/chatNode/Button(Send)");
		// The sent line is shown with the word masked by asterisks, and the send button stays off
		// for about two seconds: still off at 1.9, on at 2.1.
		Assert.Equal("You :you ***", Chat);
		Assert.False(chat.sendBtn.interactable);
		Host.Run(1.9f);
		Assert.False(chat.sendBtn.interactable);
		Host.Run(0.2f);
		Assert.True(chat.sendBtn.interactable);
		Click("UIChatManager/chatNode/Team/Chat_Spy");
		// The same input text is sent again on the Spy channel and shown in the team colour.
		Click("UIChatManager/chatNode/Button(Send)");
		// Other clients' lines come through the same RPC.
		JBRPC.mInstance.AddOneChatMessage("P1^hi^All");
		// Lines are name^text^channel: for a cop, P1's All line shows plainly, P2's Cop line shows
		// as "Spy to You", and P3's Spy line adds nothing.
		JBRPC.mInstance.AddOneChatMessage("P2^go^Cop");
		JBRPC.mInstance.AddOneChatMessage("P3^psst^Spy");
		Assert.Equal("You :you ***\n<color=#EE00EE>You to Spy :you ***</color>\nP1 :hi\n<color=#EE00EE>Spy to You :go</color>", Chat);

		Click("UIChatManager/chatNode/Toggle(Phrase)");
		var node = chat.chatTeamNode.transform;
		Assert.True(chat.phraseNode.activeSelf);
		var path = "UIChatManager/chatNode/chatTeamNode/phraseNode/";
		// The first Edit_2 click shows the stored phrase in its input and hides the phrase button;
		// the second saves the typed text to the label and to UserdataController.
		Click(path + "Edit_2");
		Assert.Equal("Help me!", chat.phraseInputObj[2].GetComponent<InputField>().text);
		Assert.False(chat.phraseBtnObj[2].activeSelf);
		Program.Execute("type Canvas(Game)/" + path + "PhraseInput_2 Over here!");
		Click(path + "Edit_2");
		Assert.Equal(("Over here!", "Over here!"), (chat.phraseText[2].text, UserdataController.GetQuickPhrase(2)));
		// The wait clears the send cooldown before the saved phrase goes out on the selected Spy
		// channel.
		Host.Run(2f);
		Click(path + "Phrase_2");
		Assert.EndsWith("<color=#EE00EE>You to Spy :Over here!</color>", Chat);
		// Closing slides chatTeamNode to y 270 over about 0.25 seconds and hides the phrase panel
		// only when the slide ends; reopening shows it at once and slides back to 0.
		Click("UIChatManager/chatNode/Toggle(Phrase)");
		Host.Run(0.1f);
		Assert.InRange(node.localPosition.y, 1f, 269f);
		Assert.True(chat.phraseNode.activeSelf);
		Host.Run(0.15f);
		Assert.Equal(270f, node.localPosition.y);
		Assert.False(chat.phraseNode.activeSelf);
		Click("UIChatManager/chatNode/Toggle(Phrase)");
		Assert.True(chat.phraseNode.activeSelf);
		Host.Run(0.25f);
		Assert.Equal(0f, node.localPosition.y);
		Assert.DoesNotContain("[Error]", TestKit.Printed);
	}

	[Fact]
	public void MessagesKeepTheNewestLinesForTheirTime()
	{
		Match(Team.robber);
		var m = UIMessageManager.mInstance;
		for (int i = 1; i <= 5; i++) m.AddOneSystemMessage("s" + i);
		for (int i = 1; i <= 7; i++) m.AddOneLocalChatMessage("P1^m" + i + "^All");
		// System messages keep the newest four lines and chat keeps the newest six.
		Assert.Equal("s2\ns3\ns4\ns5", m.systemMsgText.text);
		Assert.Equal("P1 :m2\nP1 :m3\nP1 :m4\nP1 :m5\nP1 :m6\nP1 :m7", Chat);
		// Chat lines clear between 4.8 and 5.8 seconds, and system lines between 5.8 and 8.2
		// seconds.
		Host.Run(4.8f);
		Assert.NotEqual("", Chat);
		Host.Run(1f);
		Assert.Equal("", Chat);
		Assert.NotEqual("", m.systemMsgText.text);
		Host.Run(2.4f);
		Assert.Equal("", m.systemMsgText.text);
	}
}
