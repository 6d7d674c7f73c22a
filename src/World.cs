/*
 * Holds one world's stages, loaded from a Resources folder, and its aggregate high scores stored
 * under "World-" plus its name. UpdateLocks sets each stage's state from plays, total stars,
 * Settings thresholds and PurchaseSettings flags. Load, ComputeScores and ResetScores each end by
 * calling it, so states follow the latest scores. The remaining methods count stages, stars and
 * states for unlock checks and purchase reconciliation.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class World {
    public string name;
    public string path;
    public Stage[] stages;
    public Scores highScores;
    public int index;
    public bool hasNewUnblockStages;
    public World(string name, int index) {
        this.name = name;
        this.index = index;
        // The score record is keyed by GetKey, so name must be assigned before this line.
        highScores = (new Scores(GetKey()));
        highScores.Load();
    }
    public virtual void Load(string path) {
        this.path = path;
        // One stage per asset, in the order LoadAll returns them; each asset is turned into a
        // string and passed to SetData.
        object[] assets = Resources.LoadAll(path);
        stages = (new Stage[UnityScript.Lang.Extensions.get_length(assets)]);
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(assets); i = checked (i + 1)) {
            Stage stage = (new Stage(i));
            stage.world = name;
            stage.SetData(RuntimeServices.op_Addition(assets[i], string.Empty));
            stages[i] = stage;
        }
        UpdateLocks();
    }
    public virtual void UpdateLocks() {
        bool previousPlayed = (true);
        PurchaseItem item = Purchase.items[index];
        // Stars open packs of 10 beyond the first 10. With starsForUnblockPacks 30 and 65 stars,
        // floor(65/30) = 2 gives 10*2+10 = 30 stages in range.
        int unblockedCount = ((int) checked ((10 * Mathf.Floor((float) (GetTotalStars() / Settings.starsForUnblockPacks)) + 10)));
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            // The unlock purchase or Settings.unlockedStages forces OPENED and skips the
            // played-chain update for that stage.
            if (PurchaseSettings.unlockAllStages || i < Settings.unlockedStages) stage.state = StageState.OPENED;
            else {
                // Inside the range set by unblockedCount, the unblock purchase or
                // Settings.unblockedStages, a stage is OPENED if it is first or the chain of
                // earlier stages was played, else LOCKED; outside the range it is BLOCKED. For
                // example, if stages 0 and 1 were played and 2 was not, stages 0 to 2 are OPENED
                // and stage 3 onward is LOCKED.
                if (previousPlayed || i == 0) if (i < unblockedCount || PurchaseSettings.unblockAllStages || i < Settings.unblockedStages) stage.state = StageState.OPENED;
                else stage.state = StageState.BLOCKED;
                else if (i < unblockedCount || PurchaseSettings.unblockAllStages || i < Settings.unblockedStages) stage.state = StageState.LOCKED;
                else stage.state = StageState.BLOCKED;
                // After the first unplayed stage, previousPlayed stays false for the rest of the
                // loop.
                if (previousPlayed) previousPlayed = stage.WasPlayed();
            }
        }
    }
    public virtual void ComputeScores() {
        // Builds a fresh record with the same id from every stage's high scores, merges it into
        // highScores and saves.
        Scores scores = (new Scores(highScores.id));
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            scores.Append(stage.stats.highScores);
        }
        highScores.Sync(scores);
        highScores.Save();
        // Evaluated before UpdateLocks while the old BLOCKED states remain, so it reports whether
        // the new star total opens the first blocked stage.
        hasNewUnblockStages = WillUnblockStages();
        UpdateLocks();
    }
    public virtual void ResetScores() {
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            stage.ResetScores();
        }
        highScores.Reset();
        highScores.Save();
        UpdateLocks();
    }
    public virtual string GetKey() {
        return RuntimeServices.op_Addition("World-", name);
    }
    public virtual int CountStages() {
        return checked (UnityScript.Lang.Extensions.get_length(stages));
    }
    public virtual int CountCompletedStages() {
        int count = 0;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            if (stage.WasPlayed()) count = checked (count + 1);
        }
        return count;
    }
    public virtual bool IsTutorialDone() {
        // Reads the fifth stage, so the world needs at least five stages.
        return stages[4].WasPlayed();
    }
    public virtual int NumPerfects() {
        int count = 0;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            // A perfect is a played stage whose high-score performance is 3 or more.
            if (stage.WasPlayed() && stage.GetHighScorePerformance() >= 3) count = checked (count + 1);
        }
        return count;
    }
    public virtual int Length() {
        return checked (stages.Length);
    }
    public virtual int GetTotalStars() {
        int stars = 0;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            if (stage.WasPlayed()) stars = checked (stars + stage.GetHighScorePerformance());
        }
        return stars;
    }
    public virtual int StarsNeededToUnlockStage(int stageIndex) {
        // stageIndex / 10 is integer division. Stage 25 is in pack 2 and needs 2 *
        // starsForUnblockPacks stars, while stages 0 to 9 need none.
        int pack = ((int) checked (Mathf.Floor((float) (stageIndex / 10))));
        return checked (Settings.starsForUnblockPacks * pack);
    }
    public virtual bool WillUnblockStages() {
        int stars = GetTotalStars();
        bool result = (false);
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            if (stage.state == StageState.BLOCKED) {
                // Only the first BLOCKED stage is tested; with none, the result is false.
                result = stars >= StarsNeededToUnlockStage(i);
                break;
            }
        }
        return result;
    }
    public virtual bool HasStageLocked() {
        int i = 0;
        while (i < UnityScript.Lang.Extensions.get_length(stages)) {
            Stage stage = stages[i];
            // BLOCKED counts as locked here; HasStageBlocked checks BLOCKED alone.
            if (stage.state == StageState.LOCKED || stage.state == StageState.BLOCKED) {
                return true;
            }
            i = checked (i + 1);
        }
        return false;
    }
    public virtual bool HasStageBlocked() {
        int i = 0;
        while (i < UnityScript.Lang.Extensions.get_length(stages)) {
            Stage stage = stages[i];
            if (stage.state == StageState.BLOCKED) {
                return true;
            }
            i = checked (i + 1);
        }
        return false;
    }
    public virtual int NonBlockedStages() {
        int count = 0;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(stages); i = checked (i + 1)) {
            Stage stage = stages[i];
            if (StageState.BLOCKED != stage.state) count = checked (count + 1);
        }
        return count;
    }
    public virtual int FirstBlockedStageIndex() {
        int i = 0;
        while (i < UnityScript.Lang.Extensions.get_length(stages)) {
            Stage stage = stages[i];
            if (stage.state == StageState.BLOCKED) {
                return i;
            }
            i = checked (i + 1);
        }
        // Returns -1 when no stage is BLOCKED.
        return -1;
    }
    public virtual void Main() {
    }
}
