// Stand-in for Steamworks.NET: the local stand-in Steam (one local user) holding stats, achievements, leaderboards and call results.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    // Host-facing: src never calls the public members of this class; the host and tests do.
    public static class SteamStandIn
    {
        internal static readonly object Gate = new object();
        internal static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);
        internal static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        internal static readonly HashSet<string> Achievements = new HashSet<string>();
        internal static bool ApiRunning;

        private const int MaxDetails = 64;

        private static readonly Dictionary<string, Board> _boardsByName = new Dictionary<string, Board>();
        private static readonly Dictionary<ulong, Board> _boards = new Dictionary<ulong, Board>();
        private static readonly Dictionary<string, CSteamID> _usersByName = new Dictionary<string, CSteamID>();
        private static readonly Dictionary<CSteamID, string> _userNames = new Dictionary<CSteamID, string>();
        private static readonly SortedDictionary<ulong, PendingCall> _pending = new SortedDictionary<ulong, PendingCall>();
        private static readonly Dictionary<ulong, Entry[]> _downloads = new Dictionary<ulong, Entry[]>();
        private static ulong _nextHandle;
        private static long _nextOrder;
        private static string _personaName = "Player";
        private static int _currentPlayers = 1;
        private static uint _appId = 480;

        public static string PersonaName
        {
            get { lock (Gate) { return _personaName; } }
            set { lock (Gate) { _personaName = value; } }
        }

        public static int CurrentPlayers
        {
            get { lock (Gate) { return _currentPlayers; } }
            set { lock (Gate) { _currentPlayers = value; } }
        }

        public static uint AppId
        {
            get { lock (Gate) { return _appId; } }
            set { lock (Gate) { _appId = value; } }
        }

        // True while SteamAPI is initialised, i.e. while a SteamManager component lives.
        public static bool Running
        {
            get { lock (Gate) { return ApiRunning; } }
        }

        // Puts another user's score on a board (the board is made if missing); the same name is the same user.
        public static void AddLeaderboardEntry(string board, string personaName, int score)
        {
            lock (Gate)
            {
                if (!_usersByName.TryGetValue(personaName, out CSteamID user))
                {
                    user = new CSteamID(LocalUser.m_SteamID + 1 + (ulong)_usersByName.Count);
                    _usersByName[personaName] = user;
                    _userNames[user] = personaName;
                }
                SetEntry(GetOrCreateBoard(board), user, score, null, 0);
            }
        }

        // Clears stats, achievements, users, board entries and pending results and restores the defaults.
        // Whether Steam runs is left as it is, and board handles callers already hold stay valid.
        public static void Reset()
        {
            lock (Gate)
            {
                Stats.Clear();
                Achievements.Clear();
                foreach (Board board in _boards.Values)
                {
                    board.Entries.Clear();
                }
                _usersByName.Clear();
                _userNames.Clear();
                _pending.Clear();
                _downloads.Clear();
                _personaName = "Player";
                _currentPlayers = 1;
                _appId = 480;
            }
        }

        internal static string NameOf(CSteamID user)
        {
            lock (Gate)
            {
                if (user == LocalUser)
                {
                    return _personaName;
                }
                if (_userNames.TryGetValue(user, out string name))
                {
                    return name;
                }
                return user == CSteamID.Nil ? string.Empty : "[unknown]";
            }
        }

        internal static SteamAPICall_t Issue(object result)
        {
            _nextHandle++;
            _pending[_nextHandle] = new PendingCall { Result = result };
            return new SteamAPICall_t(_nextHandle);
        }

        internal static void Register(SteamAPICall_t call, ICallResult target)
        {
            if (_pending.TryGetValue(call.m_SteamAPICall, out PendingCall pending))
            {
                pending.Target = target;
            }
        }

        internal static void Unregister(SteamAPICall_t call, ICallResult target)
        {
            if (_pending.TryGetValue(call.m_SteamAPICall, out PendingCall pending) && pending.Target == target)
            {
                _pending.Remove(call.m_SteamAPICall);
                Release(pending.Result);
            }
        }

        internal static void RunCallbacks()
        {
            lock (Gate)
            {
                if (!ApiRunning)
                {
                    return;
                }
                // Results not yet claimed by a CallResult wait for their Set.
                List<KeyValuePair<ulong, PendingCall>> ready = _pending.Where(p => p.Value.Target != null).ToList();
                foreach (KeyValuePair<ulong, PendingCall> pair in ready)
                {
                    if (!_pending.Remove(pair.Key))
                    {
                        continue;
                    }
                    // The stand-in has no network, so no call ends in an IO failure.
                    pair.Value.Target.Dispatch(pair.Value.Result, false);
                    Release(pair.Value.Result);
                }
            }
        }

        internal static SteamAPICall_t FindLeaderboard(string name)
        {
            // Boards are made on first use, as if every name were set up in the Steamworks backend.
            Board board = GetOrCreateBoard(name);
            return Issue(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t(board.Handle),
                m_bLeaderboardFound = 1
            });
        }

        internal static SteamAPICall_t Upload(SteamLeaderboard_t handle, ELeaderboardUploadScoreMethod method, int score, int[] details, int detailCount)
        {
            if (!_boards.TryGetValue(handle.m_SteamLeaderboard, out Board board))
            {
                return SteamAPICall_t.Invalid;
            }
            int previousRank = RankOf(board, LocalUser);
            Entry current = board.Entries.FirstOrDefault(e => e.User == LocalUser);
            // KeepBest always treats a higher score as better here; a Steam board set to sort
            // ascending keeps the lower score instead.
            bool changed = current == null
                || (method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && score > current.Score)
                || (method == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate && score != current.Score);
            if (changed)
            {
                SetEntry(board, LocalUser, score, details, detailCount);
            }
            return Issue(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1,
                m_hSteamLeaderboard = handle,
                m_nScore = score,
                m_bScoreChanged = (byte)(changed ? 1 : 0),
                m_nGlobalRankNew = RankOf(board, LocalUser),
                m_nGlobalRankPrevious = previousRank
            });
        }

        internal static SteamAPICall_t Download(SteamLeaderboard_t handle, ELeaderboardDataRequest request, int start, int end)
        {
            if (!_boards.TryGetValue(handle.m_SteamLeaderboard, out Board board))
            {
                return SteamAPICall_t.Invalid;
            }
            List<Entry> ranked = Ranked(board);
            int first;
            int last;
            if (request == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal)
            {
                first = Math.Max(start, 1);
                last = Math.Min(end, ranked.Count);
            }
            else
            {
                int rank = RankOf(board, LocalUser);
                if (request == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends)
                {
                    // The local user has no friends on the stand-in Steam: only their own row.
                    first = rank;
                    last = rank;
                }
                else
                {
                    // A window cut by the top or bottom of the board is moved to keep its size.
                    first = rank + start;
                    last = rank + end;
                    if (first < 1)
                    {
                        last += 1 - first;
                        first = 1;
                    }
                    if (last > ranked.Count)
                    {
                        first = Math.Max(1, first - (last - ranked.Count));
                        last = ranked.Count;
                    }
                }
                if (rank == 0)
                {
                    last = first - 1;
                }
            }
            Entry[] rows = first <= last ? ranked.Skip(first - 1).Take(last - first + 1).ToArray() : new Entry[0];
            _nextHandle++;
            _downloads[_nextHandle] = rows;
            return Issue(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = handle,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(_nextHandle),
                m_cEntryCount = rows.Length
            });
        }

        internal static bool GetDownloadedEntry(SteamLeaderboardEntries_t handle, int index, out LeaderboardEntry_t entry, int[] details, int detailsMax)
        {
            entry = default;
            if (!_downloads.TryGetValue(handle.m_SteamLeaderboardEntries, out Entry[] rows) || index < 0 || index >= rows.Length)
            {
                return false;
            }
            Entry row = rows[index];
            entry.m_steamIDUser = row.User;
            entry.m_nGlobalRank = row.Rank;
            entry.m_nScore = row.Score;
            entry.m_cDetails = row.Details.Length;
            if (details != null)
            {
                Array.Copy(row.Details, details, Math.Min(Math.Min(detailsMax, details.Length), row.Details.Length));
            }
            return true;
        }

        private static void Release(object result)
        {
            // Downloaded rows live until their result has been handed over, as in Steam.
            if (result is LeaderboardScoresDownloaded_t downloaded)
            {
                _downloads.Remove(downloaded.m_hSteamLeaderboardEntries.m_SteamLeaderboardEntries);
            }
        }

        private static Board GetOrCreateBoard(string name)
        {
            if (!_boardsByName.TryGetValue(name, out Board board))
            {
                _nextHandle++;
                board = new Board { Handle = _nextHandle };
                _boardsByName[name] = board;
                _boards[board.Handle] = board;
            }
            return board;
        }

        private static void SetEntry(Board board, CSteamID user, int score, int[] details, int detailCount)
        {
            board.Entries.RemoveAll(e => e.User == user);
            int count = details == null ? 0 : Math.Min(Math.Min(detailCount, details.Length), MaxDetails);
            board.Entries.Add(new Entry
            {
                User = user,
                Score = score,
                Details = details == null ? new int[0] : details.Take(Math.Max(count, 0)).ToArray(),
                Order = ++_nextOrder
            });
        }

        // Higher scores first; of equal scores the one set earlier ranks higher. Ranks are 1-based.
        private static List<Entry> Ranked(Board board)
        {
            List<Entry> ranked = board.Entries.OrderByDescending(e => e.Score).ThenBy(e => e.Order)
                .Select(e => new Entry { User = e.User, Score = e.Score, Details = (int[])e.Details.Clone(), Order = e.Order })
                .ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                ranked[i].Rank = i + 1;
            }
            return ranked;
        }

        private static int RankOf(Board board, CSteamID user)
        {
            Entry entry = Ranked(board).FirstOrDefault(e => e.User == user);
            return entry == null ? 0 : entry.Rank;
        }

        private sealed class Board
        {
            public ulong Handle;
            public readonly List<Entry> Entries = new List<Entry>();
        }

        private sealed class Entry
        {
            public CSteamID User;
            public int Score;
            public int[] Details;
            public long Order;
            public int Rank;
        }

        private sealed class PendingCall
        {
            public object Result;
            public ICallResult Target;
        }
    }
}
