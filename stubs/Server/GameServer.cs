// Stand-in for the game server's commands (command.php): accounts, sessions, chickens (kept as the client's own
// <chicken> elements), money, potions, slots, friends, messages, gifts, fights decided here, tournaments,
// leaderboards and packs, all in memory. Answers are in the formats the client parses (notes/server.md §1.2-§1.6).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

public class GameServer
{
	class Account
	{
		public int Id;
		public string Login, Email, Pwd, FirstName, LastName, FbId = "-1";
		public List<XmlElement> Chickens = new List<XmlElement>();
		public int Eggs, Feathers, DailyRank, Slots = 3, MultXp = 1, MultFeather = 1;
		public int[] Potions = new int[6]; // hulk, fire, resurect, then the three enable flags
		public List<int> Items = new List<int>(), Arenas = new List<int>();
		public HashSet<int> Friends = new HashSet<int>(), InvitedBy = new HashSet<int>();
		public List<string> Messages = new List<string>(), Gifts = new List<string>();
		public string SaveDate = "";
	}

	class Match { public int Id, P1, P2, Winner; public string Fight; }

	class Tournament
	{
		public int Id;
		public List<int> Ids = new List<int>();
		public List<Match> Matches = new List<Match>();
		public HashSet<int> Left = new HashSet<int>();
		public string Created, Begun;
	}

	const char R1 = '\x01', R2 = '\u0002', R3 = '\x03';
	static readonly string[] Boards = { "tournament", "friendlyfight", "deathfight" };
	// The ChickenStat names in order: set_caract sends ordinals.
	static readonly string[] Stats = { "id", "user_id", "category", "type", "level", "last_level", "xp", "dodge", "block", "counter", "counter_attack", "double_attack", "multiple_attack", "undodge", "HP", "currentHP", "strength", "stamina", "weight", "moral", "evaluation", "intelligence", "speed", "agility", "fatigue", "plumage", "rip", "new_menu" };
	// CHICKEN_PRODUCT_ID order: enum, real price, feather price, egg price.
	static readonly string[] Packs = { "0\u0002\u00020.99\u00020\u00020", "1\u0002\u00021.99\u00020\u00020", "2\u0002\u00024.99\u00020\u00020", "3\u0002\u00020.99\u00020\u00020", "4\u0002\u00021.99\u00020\u00020", "5\u0002\u00029.99\u00020\u00020", "6\u0002\u000219.99\u00020\u00020", "7\u0002\u00020\u00020\u000250", "8\u0002\u00020\u00020\u000250", "9\u0002\u00020\u00020\u000230" };

	// The catalogue's weapons (type 0): equipItem files them as <weapon>, the helmets and armours as <accessory>.
	static readonly HashSet<string> Weapons = new HashSet<string>(Catalogue().GetElementsByTagName("accessory").Cast<XmlElement>().Where(a => a.GetAttribute("type") == "0").Select(a => a.GetAttribute("id")));
	static XmlDocument Catalogue() { XmlDocument d = new XmlDocument(); d.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources/xml/Accessory.xml")); return d; }

	readonly object m_lock = new object();
	readonly XmlDocument m_doc = new XmlDocument();
	readonly List<Account> m_accounts = new List<Account>();
	readonly Dictionary<string, Account> m_sessions = new Dictionary<string, Account>();
	readonly Dictionary<int, int[]> m_wins = new Dictionary<int, int[]>(); // chicken id -> wins per board
	readonly List<Tournament> m_tournaments = new List<Tournament>();
	readonly Random m_random = new Random();
	int m_nextId = 1;
	/// <summary>The server's clock (UTC) for the dates it stamps; a test may set it back, as for a save made a day earlier.</summary>
	public Func<DateTime> Clock = () => DateTime.UtcNow;

	public string Handle(Dictionary<string, string> f)
	{
		lock (m_lock)
		{
			string command = F(f, "command");
			m_sessions.TryGetValue(F(f, "sessid"), out Account me);
			switch (command)
			{
				case "add_user": return AddUser(f);
				case "login":
					Account a = m_accounts.FirstOrDefault(x => (x.Login == F(f, "login") || x.Email == F(f, "login")) && x.Pwd.Equals(F(f, "pwd"), StringComparison.OrdinalIgnoreCase));
					return a == null ? "wrong_login" : Session(a);
				case "login_fb":
					Account fb = m_accounts.FirstOrDefault(x => x.FbId == F(f, "fb_id") && x.FbId != "-1");
					return fb == null ? "not_exists" : Session(fb);
				case "associate_fb":
					if (F(f, "create") == "1")
					{
						if (m_accounts.Any(x => x.Login == F(f, "login"))) return "login_already_exists";
						if (m_accounts.Any(x => x.FbId == F(f, "fb_id"))) return "account_already_associate";
						return Session(NewAccount(F(f, "login"), "", "", F(f, "firstname"), F(f, "lastname"), F(f, "fb_id")));
					}
					Account link = m_accounts.FirstOrDefault(x => x.Login == F(f, "login") && x.Pwd.Equals(F(f, "pwd"), StringComparison.OrdinalIgnoreCase));
					if (link == null) return "wrong_login";
					if (link.FbId != "-1") return "account_already_associate";
					link.FbId = F(f, "fb_id");
					return "ok";
				case "get_last_save_date": return me == null ? "" : me.SaveDate;
				case "check_message": return me == null ? "" : Deliver(me.Messages, "messages");
				case "get_gifts": return me == null ? "" : Deliver(me.Gifts, "gifts");
				case "get_packs": return string.Join(R1, Packs);
				case "send_message_text":
					Account to = Find(I(f, "id_recever"));
					if (me == null || to == null) return "";
					string text = F(f, "type_message");
					bool predefined = int.TryParse(text, out int type);
					to.Messages.Add(Element("message", "type_message", predefined ? type.ToString() : "-1", "message_text", predefined ? "" : text, "sender_name", me.Login));
					return "ok";
				case "set_payment_done":
				case "set_payment_fail":
					return "";
			}
			if (me == null) return "must_reconnect";
			return Command(command, f, me);
		}
	}

	string Command(string command, Dictionary<string, string> f, Account me)
	{
		XmlElement chicken = Chicken(I(f, "id_chicken"), out Account owner);
		bool mine = owner == me;
		switch (command)
		{
			case "associate_auth_fb": me.FbId = F(f, "fb_id"); return "ok";
			case "reset_infos":
				if (!me.Pwd.Equals(F(f, "old_pwd"), StringComparison.OrdinalIgnoreCase)) return "invalid_pwd";
				me.LastName = F(f, "lastname"); me.FirstName = F(f, "fistname"); me.Login = F(f, "login"); me.Pwd = F(f, "pwd");
				return "ok";

			// Chickens and save
			case "get_chickens":
				HashSet<int> ids = new HashSet<int>(F(f, "ids").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.TryParse(s, out int i) ? i : 0));
				List<XmlElement> list = ids.Count == 0 ? me.Chickens : me.Chickens.Where(c => ids.Contains(Id(c))).ToList();
				return list.Count == 0 && ids.Count == 0 ? "no_chicken_registered" : Root(list);
			case "create_chicken":
				if (me.Chickens.Count(c => Id(c) > 0) >= me.Slots) return "not_slot_available";
				XmlElement born = m_doc.CreateElement("chicken");
				born.SetAttribute("id", (m_nextId++).ToString());
				born.SetAttribute("user_id", me.Id.ToString());
				born.SetAttribute("user_name", me.Login);
				born.SetAttribute("name", F(f, "name"));
				born.SetAttribute("type", F(f, "type"));
				// a new egg: first level, no look chosen yet
				born.SetAttribute("level", "1");
				born.SetAttribute("last_level", "1");
				born.SetAttribute("evolved", "-1");
				if (f.ContainsKey("father")) born.SetAttribute("father", F(f, "father"));
				me.Chickens.Add(born);
				return Saved(me);
			case "save_chickens":
				XmlDocument save = new XmlDocument();
				try { save.LoadXml(F(f, "save_data")); } catch (XmlException) { return "error"; }
				me.Chickens = save.GetElementsByTagName("chicken").Cast<XmlElement>().Select(c => (XmlElement)m_doc.ImportNode(c, true)).ToList();
				// A chicken made before the account (no id yet) gets its server id here; each is marked as the account's.
				foreach (XmlElement c in me.Chickens) m_nextId = Math.Max(m_nextId, Id(c) + 1);
				foreach (XmlElement c in me.Chickens)
				{
					if (Id(c) <= 0) Set(c, "id", m_nextId++);
					Set(c, "user_id", me.Id);
					Set(c, "user_name", me.Login);
				}
				return Saved(me);
			case "save_accessories": me.Items = Ints(F(f, "id_accessories"), ','); return "ok";
			case "getAvailableItems": return string.Join(R1, me.Items);
			case "set_caract":
				if (!mine) return "error";
				int[] caract = Ints(F(f, "caract"), ',').ToArray();
				string[] values = F(f, "values").Split(',');
				for (int i = 0; i < caract.Length && i < values.Length; i++)
					if (caract[i] > 1 && caract[i] < Stats.Length) Set(chicken, Stats[caract[i]], values[i]);
				return Saved(me);
			case "set_category":
				if (!mine) return "error";
				foreach (string key in new[] { "rgbSkin", "rgbEyes", "rgbPaws", "rgbBeak", "rgbComb", "beak", "paws", "comb", "evolved" })
					if (f.ContainsKey(key)) Set(chicken, key, f[key]);
				return Saved(me);
			case "set_name":
				if (!mine) return "error";
				Set(chicken, "name", F(f, "name"));
				return Saved(me);
			case "unlock_ability":
				if (!mine) return "error";
				XmlElement ability = m_doc.CreateElement("ability");
				ability.SetAttribute("id", F(f, "id_ability"));
				chicken.AppendChild(ability);
				return Saved(me);
			case "update_last_evolution":
			case "update_last_match":
				if (!mine) return "error";
				Set(chicken, command == "update_last_match" ? "last_match" : "last_evolution_timestamp", command == "update_last_match" ? F(f, "date_match") : DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
				return Saved(me);
			case "equipItem":
				if (!mine) return "error";
				XmlElement item = m_doc.CreateElement(Weapons.Contains(F(f, "id_accessory")) ? "weapon" : "accessory");
				item.SetAttribute("id", F(f, "id_accessory"));
				chicken.AppendChild(item);
				return Saved(me);
			case "unEquipItem":
				if (!mine) return "error";
				foreach (XmlElement worn in chicken.ChildNodes.OfType<XmlElement>().Where(w => (w.Name == "weapon" || w.Name == "accessory") && w.GetAttribute("id") == F(f, "id_accessory")).ToList())
					chicken.RemoveChild(worn);
				return Saved(me);
			case "update_chicken_picture": return "ok";
			case "get_slots": return me.Slots + "" + R1 + me.MultXp + R1 + me.MultFeather + R1 + string.Join(R2, me.Arenas);
			case "add_slot": me.Slots++; return "ok";
			case "unlock_xp_multi": me.MultXp++; return "ok";
			case "unlock_money_multi": me.MultFeather++; return "ok";
			case "unlock_bg": if (!me.Arenas.Contains(I(f, "bg_id"))) me.Arenas.Add(I(f, "bg_id")); return "ok";

			// Economy
			case "get_money": return me.Eggs + "" + R1 + me.Feathers;
			case "win_money": me.Eggs += I(f, "eggs"); me.Feathers += I(f, "plume"); return "ok";
			case "spend_money": me.Eggs -= I(f, "eggs"); me.Feathers -= I(f, "plume"); return "ok";
			case "get_potions": return string.Join(R1, me.Potions);
			case "enable_potions":
			case "add_potions":
			case "spend_potions":
				string[] potions = { "hulk", "fire", "resurect" };
				for (int i = 0; i < 3; i++)
				{
					if (command == "enable_potions") me.Potions[i + 3] = I(f, potions[i]) == 1 && me.Potions[i] > 0 ? 1 : 0;
					else me.Potions[i] = Math.Max(0, me.Potions[i] + (command == "add_potions" ? 1 : -1) * I(f, potions[i]));
					if (me.Potions[i] == 0) me.Potions[i + 3] = 0;
				}
				return "ok";
			case "get_daily_rank": return me.DailyRank.ToString();
			case "set_daily_rank": me.DailyRank = I(f, "dailyRank"); return "ok";
			case "give_gift":
				Account friend = Find(I(f, "id_friend"));
				if (friend == null) return "wrong_id";
				friend.Gifts.Add(Element("gift", "gift_id", I(f, "id_gift").ToString(), "sender_name", me.Login));
				return "ok";

			// Friends
			case "get_friend_chicks": return string.Join(R3, me.Friends.Select(Find).Where(a => a != null).Select(a => a.Id + "" + R2 + a.Login + R2 + Root(Fighters(a))));
			case "get_fbfriend_chicks":
				HashSet<string> fbIds = new HashSet<string>(F(f, "fb_id").Split(','));
				return string.Join(R3, m_accounts.Where(a => a != me && fbIds.Contains(a.FbId)).Select(a => a.FbId + R2 + a.Id + R2 + a.Login + R2 + Root(Fighters(a))));
			case "invite_friend":
			case "invite_friend_byid":
				Account invited = command == "invite_friend" ? m_accounts.FirstOrDefault(a => a.Login == F(f, "friend_name")) : Find(I(f, "id_friend"));
				if (invited == null || invited == me) return "wrong_id";
				if (me.Friends.Contains(invited.Id)) return "already_friend";
				if (!invited.InvitedBy.Add(me.Id)) return "already_invited";
				return "ok";
			case "get_invitations": return People(me.InvitedBy.Select(Find));
			case "get_sended_invitations": return People(m_accounts.Where(a => a.InvitedBy.Contains(me.Id)));
			case "answer_invitation":
				Account requester = Find(I(f, "id_requester"));
				if (requester == null || !me.InvitedBy.Remove(requester.Id)) return "wrong_id";
				if (F(f, "accept") == "1") { me.Friends.Add(requester.Id); requester.Friends.Add(me.Id); requester.InvitedBy.Remove(me.Id); }
				return "ok";
			case "cancel_invitation": Find(I(f, "id_requested"))?.InvitedBy.Remove(me.Id); return "ok";
			case "remove_friend": me.Friends.Remove(I(f, "id_friend")); Find(I(f, "id_friend"))?.Friends.Remove(me.Id); return "ok";

			// Fights
			case "matchmaking":
				int level = chicken == null ? 1 : Int(chicken, "level", 1);
				return Root(m_accounts.Where(a => a != me).SelectMany(Fighters).OrderBy(c => Math.Abs(Int(c, "level", 1) - level)).Take(5).ToList());
			case "friendlyFight":
			case "deathFight":
				XmlElement opponent = Chicken(I(f, "id_chicken_oponent"), out Account opponentOwner);
				if (!mine || opponent == null || opponentOwner == me) return "error";
				if (Int(chicken, "fatigue", 1) < 1) return "not_enough_energy";
				bool death = command == "deathFight";
				string fight = Fight(chicken, opponent, death ? 2 : 1, death ? 2 : 1, out _, me);
				Saved(opponentOwner);
				Saved(me);
				return fight;

			// Tournaments
			case "subscribe_tmt":
				if (!mine) return "error";
				if (Current(Id(chicken)) != null) return "already_in_tournament";
				Tournament open = m_tournaments.FirstOrDefault(t => t.Ids.Count < 16);
				if (open == null)
				{
					open = new Tournament { Id = m_tournaments.Count + 1, Created = Date() };
					m_tournaments.Add(open);
				}
				open.Ids.Add(Id(chicken));
				if (open.Ids.Count == 16) PlayTournament(open);
				return "ok";
			case "get_my_tmt":
				Tournament mineT = Current(I(f, "id_chicken"));
				return mineT == null ? "no_tournament_available" : Record(mineT);
			case "get_fight_tmt":
				Match match = m_tournaments.FirstOrDefault(t => t.Id == I(f, "id_tournament"))?.Matches.FirstOrDefault(m => m.Id == I(f, "id_fight"));
				return match == null ? "no_match_available_yet" : match.Fight;
			case "get_out_tmt":
				Tournament left = Current(I(f, "id_chicken"));
				int won = left == null ? 0 : left.Matches.Count(m => m.Winner == I(f, "id_chicken"));
				if (left != null) left.Left.Add(I(f, "id_chicken"));
				me.Feathers += 100 * won;
				if (mine) Set(chicken, "xp", Int(chicken, "xp", 0) + 20 * won);
				Saved(me);
				return 100 * won + "" + R1 + 20 * won;
		}

		// Leaderboards: top_<board>, nb_<board>, my_position_<board>
		foreach (string prefix in new[] { "top_", "nb_", "my_position_" })
		{
			int board = command.StartsWith(prefix) ? Array.IndexOf(Boards, command.Substring(prefix.Length)) : -1;
			if (board < 0) continue;
			List<int> ranked = m_wins.Where(w => Chicken(w.Key, out _) != null && w.Value[board] >= 0).OrderByDescending(w => w.Value[board]).ThenBy(w => w.Key).Select(w => w.Key).ToList();
			if (prefix == "nb_") return ranked.Count.ToString();
			if (prefix == "my_position_") return ranked.Contains(I(f, "id_chicken")) ? ranked.IndexOf(I(f, "id_chicken")).ToString() : "chicken_not_classified";
			int start = Math.Max(0, I(f, "start"));
			List<int> page = ranked.Skip(start).Take(3).ToList();
			if (page.Count == 0) return "no_ranking";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < page.Count; i++) sb.Append(start + i + 1).Append(R2).Append(page[i]).Append(R2).Append(m_wins[page[i]][board]).Append(R1);
			return sb.Append(Root(page.Select(id => Chicken(id, out _)).ToList())).ToString();
		}
		return "";
	}

	string AddUser(Dictionary<string, string> f)
	{
		if (F(f, "login").Trim().Length == 0) return "invalid_nickname";
		if (!F(f, "email").Contains('@')) return "invalid_mail";
		if (F(f, "pwd").Length == 0 || F(f, "pwd") == Md5("")) return "invalid_pwd";
		if (m_accounts.Any(a => a.Login == F(f, "login"))) return "login_already_exists";
		if (m_accounts.Any(a => a.Email == F(f, "email"))) return "email_already_used";
		NewAccount(F(f, "login"), F(f, "email"), F(f, "pwd"), F(f, "firstname"), F(f, "lastname"), "-1");
		return "ok";
	}

	Account NewAccount(string login, string email, string pwd, string first, string last, string fbId)
	{
		Account a = new Account { Id = m_accounts.Count + 1, Login = login, Email = email, Pwd = pwd, FirstName = first, LastName = last, FbId = fbId };
		m_accounts.Add(a);
		return a;
	}

	// The login record: id, mail (also the auto-login name), first name, last name, nickname, Facebook id, session id.
	string Session(Account a)
	{
		string sessid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
		m_sessions[sessid] = a;
		return string.Join(R2, a.Id.ToString(), a.Email.Length > 0 ? a.Email : a.Login, a.FirstName, a.LastName, a.Login, a.FbId, sessid);
	}

	// A fight decided here, from the two chickens' stats, in the fight XML that ChickenFight.ReadFight replays.
	// Both owners get their benefits, but a tournament match pays nothing by itself (get_out_tmt pays the winnings);
	// in a death fight the loser dies. Returns the winner's id.
	// The player's armed resurrection potion is spent by the fight (as FightBenefits spends it) and, as in
	// ChickenFight.GenerateActions, brings c0 back once with full HP when an action leaves it at 0; the replay
	// revives fighter 0 on the same flag and then shows the HP written in the next actions.
	string Fight(XmlElement c0, XmlElement c1, int fightType, int board, out int winner, Account player = null)
	{
		XmlElement[] c = { c0, c1 };
		int[] hp = c.Select(x => Math.Max(1, Int(x, "currentHP", Int(x, "HP", 50)))).ToArray();
		bool resurrect = player != null && player.Potions[5] == 1 && player.Potions[2] > 0;
		if (resurrect && --player.Potions[2] == 0) player.Potions[5] = 0;
		StringBuilder actions = new StringBuilder();
		int turn = Int(c1, "speed", 0) + Int(c1, "agility", 0) > Int(c0, "speed", 0) + Int(c0, "agility", 0) ? 1 : 0;
		for (int n = 0; n < 200 && hp[0] > 0 && hp[1] > 0; n++, turn = 1 - turn)
		{
			XmlElement att = c[turn], def = c[1 - turn];
			int strength = Math.Max(1, Int(att, "strength", 10));
			int dodge = Math.Max(0, Int(def, "dodge", 0) - Int(att, "undodge", 0)), block = Math.Max(0, Int(def, "block", 0));
			int roll = m_random.Next(100), defense = 0, damage = strength / 2 + 1 + m_random.Next(strength / 2 + 1);
			if (roll < Math.Min(40, dodge)) { defense = 1; damage = 0; }
			else if (roll < Math.Min(40, dodge) + Math.Min(30, block)) { defense = 2; damage /= 2; }
			hp[1 - turn] = Math.Max(0, hp[1 - turn] - damage);
			actions.Append("<action fighter=\"" + turn + "\"><attack defense=\"" + defense + "\" damage=\"" + damage + "\" opponentHP=\"" + hp[1 - turn] + "\" /></action>");
			if (hp[0] == 0 && resurrect) { hp[0] = Math.Max(1, Int(c0, "HP", 50)); resurrect = false; }
		}
		int w = hp[0] >= hp[1] ? 0 : 1;
		winner = Id(c[w]);
		StringBuilder xml = new StringBuilder("<root>");
		for (int i = 0; i < 2; i++)
		{
			XmlElement copy = (XmlElement)c[i].CloneNode(true);
			copy.SetAttribute("fight_id", i.ToString());
			xml.Append(copy.OuterXml);
		}
		xml.Append("<fight type=\"" + fightType + "\">").Append(actions);
		for (int i = 0; i < 2; i++)
		{
			int oppLevel = Int(c[1 - i], "level", 1);
			int xp = i == w ? 10 + 2 * oppLevel : 3, feathers = i == w ? 20 * oppLevel : 5, rip = fightType == 2 && i != w ? 1 : 0;
			if (fightType == 4) xp = feathers = 0;
			xml.Append("<benef fighter=\"" + i + "\" xp=\"" + xp + "\" lowPrice=\"" + feathers + "\" HighPrice=\"0\" rip=\"" + rip + "\" />");
			Set(c[i], "xp", Int(c[i], "xp", 0) + xp);
			if (rip == 1) Set(c[i], "rip", 1);
			Chicken(Id(c[i]), out Account owner);
			if (owner != null) owner.Feathers += feathers;
			if (!m_wins.ContainsKey(Id(c[i]))) m_wins[Id(c[i])] = new[] { -1, -1, -1 };
			m_wins[Id(c[i])][board] = Math.Max(0, m_wins[Id(c[i])][board]) + (i == w ? 1 : 0);
		}
		return xml.Append("</fight></root>").ToString();
	}

	// All fifteen matches are fought when the sixteenth chicken subscribes.
	void PlayTournament(Tournament t)
	{
		t.Begun = Date();
		List<int> round = new List<int>(t.Ids);
		while (round.Count > 1)
		{
			List<int> next = new List<int>();
			for (int i = 0; i + 1 < round.Count; i += 2)
			{
				string fight = Fight(Chicken(round[i], out _), Chicken(round[i + 1], out _), 4, 0, out int winner);
				t.Matches.Add(new Match { Id = t.Id * 100 + t.Matches.Count + 1, P1 = round[i], P2 = round[i + 1], Winner = winner, Fight = fight });
				next.Add(winner);
			}
			round = next;
		}
		foreach (int id in t.Ids) { Chicken(id, out Account owner); if (owner != null) Saved(owner); }
	}

	// The tournament record: id, n, -, 16 participant slots, chickens XML, creation date[, begin, end, matches].
	string Record(Tournament t)
	{
		List<string> fields = new List<string> { t.Id.ToString(), t.Ids.Count.ToString(), "" };
		for (int i = 0; i < 16; i++) fields.Add(i < t.Ids.Count ? t.Ids[i].ToString() : "");
		fields.Add(Root(t.Ids.Select(id => Chicken(id, out _)).Where(c => c != null).ToList()));
		fields.Add(t.Created);
		if (t.Ids.Count == 16)
		{
			fields.Add(t.Begun);
			fields.Add(t.Begun);
			fields.Add(string.Join(R3, t.Matches.Select(m => m.Id + "" + R2 + m.P1 + R2 + m.P2 + R2 + m.Winner + R2 + t.Begun)));
		}
		return string.Join(R1, fields);
	}

	Tournament Current(int chickenId) { return m_tournaments.FirstOrDefault(t => t.Ids.Contains(chickenId) && !t.Left.Contains(chickenId)); }

	string Saved(Account a) { a.SaveDate = Date(); return "ok"; }

	string Date() { return Clock().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

	// Messages and gifts are dropped once delivered.
	static string Deliver(List<string> items, string root)
	{
		if (items.Count == 0) return "";
		string xml = "<" + root + ">" + string.Concat(items) + "</" + root + ">";
		items.Clear();
		return xml;
	}

	string Element(string name, params string[] attributes)
	{
		XmlElement e = m_doc.CreateElement(name);
		for (int i = 0; i + 1 < attributes.Length; i += 2) e.SetAttribute(attributes[i], attributes[i + 1]);
		return e.OuterXml;
	}

	static string People(IEnumerable<Account> accounts) { return string.Join(R3, accounts.Where(a => a != null).Select(a => a.Id + "" + R2 + a.Login)); }

	static string Root(IEnumerable<XmlElement> chickens) { return "<root>" + string.Concat(chickens.Select(c => c.OuterXml)) + "</root>"; }

	// A player's fighters: its chickens with a server id, living (rip 1 dead, 2 abandoned).
	static IEnumerable<XmlElement> Fighters(Account a) { return a.Chickens.Where(c => Id(c) > 0 && Int(c, "rip", 0) == 0); }

	Account Find(int id) { return m_accounts.FirstOrDefault(a => a.Id == id); }

	XmlElement Chicken(int id, out Account owner)
	{
		owner = null;
		if (id <= 0) return null;
		foreach (Account a in m_accounts)
			foreach (XmlElement c in a.Chickens)
				if (Id(c) == id) { owner = a; return c; }
		return null;
	}

	// A chicken's value: its attribute of that name, or else its child element of that name.
	static string Get(XmlElement c, string name) { return c.HasAttribute(name) ? c.GetAttribute(name) : (c[name]?.InnerText); }

	static void Set(XmlElement c, string name, object value)
	{
		if (!c.HasAttribute(name) && c[name] != null) c[name].InnerText = value.ToString();
		else c.SetAttribute(name, value.ToString());
	}

	static int Int(XmlElement c, string name, int fallback)
	{
		return double.TryParse(Get(c, name), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (int)v : fallback;
	}

	static int Id(XmlElement c) { return Int(c, "id", 0); }

	static string F(Dictionary<string, string> f, string key) { return f.TryGetValue(key, out string v) ? v : ""; }

	static int I(Dictionary<string, string> f, string key) { return int.TryParse(F(f, key), out int v) ? v : 0; }

	static List<int> Ints(string s, char sep) { return s.Split(sep, StringSplitOptions.RemoveEmptyEntries).Select(x => int.TryParse(x, out int v) ? v : -1).Where(v => v >= 0).ToList(); }

	static string Md5(string s) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }
}
