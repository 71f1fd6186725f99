// Stand-in for the game's servers: the rest of the friend commands - accepting (30020) or refusing
// (30021) an invitation, deleting a friend (30022), giving stamina to every friend (30015) and the
// friends online (30009), and another player's characters and worn gear (161100).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // The friendship between the two characters, in either direction; null when none stands.
        private State.Friendship FriendshipOf(int one, int other)
        {
            return _state.Friendships.FirstOrDefault(f => (f.FromSeq == one && f.ToSeq == other) || (f.FromSeq == other && f.ToSeq == one));
        }

        // 30020: the hero accepts the target's invitation; the reply is the new friend's record.
        private Reply CreateFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                State.Friendship invitation = _state.Friendships.FirstOrDefault(f => f.FromSeq == target && f.ToSeq == hero && !f.Accepted);
                if (invitation == null)
                {
                    return Refuse(Fail);
                }
                invitation.Accepted = true;
            }
            return Data(FriendRecord(_state.FindCharacter(target), 1));
        }

        // 30021: the hero refuses the target's invitation; the reply names the target.
        private Reply RefuseFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                return _state.Friendships.RemoveAll(f => f.FromSeq == target && f.ToSeq == hero && !f.Accepted) > 0 ? Data(target) : Refuse(Fail);
            }
        }

        // 30022: the friendship with the target ends, on both sides.
        private Reply DeleteFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                State.Friendship friendship = FriendshipOf(hero, target);
                if (friendship == null || !friendship.Accepted)
                {
                    return Refuse(Fail);
                }
                _state.Friendships.Remove(friendship);
            }
            return Data(target);
        }

        // 30015: each friend of the hero gets a stamina post (target -1: every friend).
        private Reply GiveFriendStamina(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            List<int> friends;
            lock (_state.Friendships)
            {
                friends = _state.Friendships.Where(f => f.Accepted && (f.FromSeq == hero || f.ToSeq == hero))
                    .Select(f => f.FromSeq == hero ? f.ToSeq : f.FromSeq).Where(seq => target == -1 || seq == target).ToList();
            }
            if (friends.Count == 0)
            {
                return Refuse(Fail);
            }
            foreach (int friend in friends)
            {
                _state.GiveStamina(_state.FindCharacter(friend));
            }
            return Data(Map());
        }

        // 30009: the friends of the user's characters that are online, as FriendInfo's array form
        // (user, character, picture, name, class, levels, friend counts, VIP, score, login, online,
        // rest time).
        private Reply OnlineFriends(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            HashSet<int> mine = new HashSet<int>(user == null ? new int[0] : user.Characters.Select(c => c.Seq));
            List<int> friends;
            lock (_state.Friendships)
            {
                friends = _state.Friendships.Where(f => f.Accepted && (mine.Contains(f.FromSeq) || mine.Contains(f.ToSeq)))
                    .Select(f => mine.Contains(f.FromSeq) ? f.ToSeq : f.FromSeq).ToList();
            }
            List<object> online;
            lock (_state.Online)
            {
                online = friends.Where(_state.Online.Contains).Select(_state.FindCharacter).Select(c => (object)List(
                    c.UserSeq, c.Seq, string.Empty, c.Name, c.ClassCode, c.Level, 0, 50, 0, 0, 0, "0000-00-00 00:00:00", 1, 0)).ToList();
            }
            Reply reply = Data(Map());
            reply.Top["friend"] = online;
            return reply;
        }

        // 161100: the characters of the user whose character is asked for, each with its worn
        // gear, and that character as the user's represented one.
        private Reply OtherPlayerList(Request request)
        {
            State.Character asked = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = asked == null ? null : _state.FindUser(asked.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> characters = user.Characters.Select(c =>
            {
                Dictionary<string, object> character = LobbyRecord(c);
                character["character_gs"] = 0;
                return (object)Map("character", character, "equip", _state.ItemsOf(c).Where(i => i.Wearing).Select(ItemRecord).ToList());
            }).ToList();
            return Data(Map("user", Map("represent_character", asked.Seq), "characters", characters));
        }
    }
}
