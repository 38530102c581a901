/*
 * Runs a list of commands and resolves a promise once all of them have completed. Start creates
 * the promise, wakes the commands and starts the first batch. Each command's completion re-enters
 * CheckForCommandTrigger, which either starts more commands or, once every command is Completed,
 * completes the cutscene. With no requirement ids in any command, commands run one at a time in
 * list order. If any command lists requirements, every idle command whose requirements are
 * completed starts at once. Pause, Resume and Skip all act on this same loop.
 */
using System.Collections.Generic;
using System.Linq;
using RSG;

public class Cutscene
{
    /// <summary>
    /// Paused stops new commands from starting, while commands already running go on until they
    /// finish.
    /// </summary>
    public State CurrentState;
    public string CutsceneName;
    public int CutseneId;
    public ExecutionMode ExecutionMode;
    /// <summary>
    /// The list order is the run order when no command lists requirements.
    /// </summary>
    public List<CutsceneCommand> commandList = new List<CutsceneCommand>();

    /// <summary>
    /// Created on each Start, so it stays null until Start has run.
    /// </summary>
    public Promise OnComplete;

    public enum State
    {
        Idle,
        Started,
        Paused,
        Completed
    }


    public IPromise Start()
    {
        OnComplete = new Promise();

        CurrentState = State.Started;

        // Startup mode replays commands without calling Awake on them.
        if (ExecutionMode != ExecutionMode.Startup)
        {
            foreach (var cutsceneCommand in commandList)
            {
                cutsceneCommand.Awake();
            }
        }

        // With an empty command list this finds nothing to start, sees that all commands are
        // completed, and resolves OnComplete at once.
        CheckForCommandTrigger();
        return OnComplete;
    }

    void CheckForCommandTrigger()
    {
        if (CurrentState == State.Paused)
        {
            return;
        }
        
        // Commands are marked Inited before they start, so one that is still running is never
        // picked again.
        var commands = GetNextCommands();

        if (commands != null && commands.Count > 0)
        {
            foreach (var cutsceneCommand in commands)
            {
                cutsceneCommand.Start();
                // RSG promises run handlers attached after resolution right away, so a command
                // that completes inside its own Start still advances the loop.
                cutsceneCommand.OnCompleted
                               .Then(() =>
                {
                    CheckForCommandTrigger();
                })
                               .Catch((error) =>
                {
                    LogManager.sendLogErrorEvent($"Cutscene Promise Catch: {CutsceneName}\nError.Message : {error.Message} stack : {error.StackTrace}");
                    UnityEngine.Debug.LogError($"Cutscene Promise Catch: {CutsceneName}\nError.Message : {error.Message} stack : {error.StackTrace}");
                });
            }
        }
        else if (CheckIfAllCommandsCompleted())
        {
            Complete();
        }
    }

    List<CutsceneCommand> GetNextCommands()
    {
        var commands = new List<CutsceneCommand>();
        if (commandList != null && commandList.Count > 0)
        {
            // Computed once per call: a single requirement anywhere switches the whole cutscene to
            // requirement-driven scheduling.
            var UseRequirements = CheckIfCutsceneUsesRequirements();
            for (var i = 0; i < commandList.Count; i++)
            {
                if (commandList[i].CurrentState == CutsceneCommand.State.Idle &&
                    commandList[i].CurrentState != CutsceneCommand.State.Inited)
                {
                    if (!UseRequirements)
                    {
                        commandList[i].CurrentState = CutsceneCommand.State.Inited;
                        commands.Add(commandList[i]);
                        // Sequential mode starts only the first idle command, one per trigger.
                        break;
                    }
                    
                    // A command without requirements passes straight away. For example, with
                    // commands 1 (no requirements), 2 (needs 1) and 3 (no requirements), 1 and 3
                    // start together, and 2 starts when 1 completes.
                    if (CheckIfRequirementsComplete(commandList[i]))
                    {
                        commandList[i].CurrentState = CutsceneCommand.State.Inited;
                        commands.Add(commandList[i]);
                    }
                }
            }
        }
        return commands;
    }
    
    CutsceneCommand GetCommandWithId(int id)
    {
        // Commands are matched by the id in their command data, and an unknown requirement id is
        // logged.
        var command =   commandList.Find(command=>command.commandData.id == id);
        if (command == null)
        {
            UnityEngine.Debug.LogError($"Couldnt find cutscene command:{id}");
        }
        return command;
    }
    
    bool CheckIfRequirementsComplete(CutsceneCommand cutsceneCommand)
    {
        var requirementIdList = cutsceneCommand.commandData.GetRequirementList();
        foreach (var requirement in requirementIdList)
        {
            // A requirement counts only once it is Completed; Started or Inited do not count.
            if (GetCommandWithId(requirement).CurrentState == CutsceneCommand.State.Completed)
            {
                continue;
            }
            return false;
        }
        return true;
    }

    bool CheckIfCutsceneUsesRequirements()
    {
        foreach (var cutsceneCommand in commandList)
        {
            if (cutsceneCommand.commandData.GetRequirementList().Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True for an empty list, which is what lets an empty cutscene complete immediately.
    /// </summary>
    bool CheckIfAllCommandsCompleted()
    {
        for (var i = 0; i < commandList.Count; i++)
        {
            var command = commandList[i];
            if (command.CurrentState != CutsceneCommand.State.Completed)
            {
                return false;
            }
        }
        return true;
    }

    public void Pause()
    {
        // The state is only flagged here. Completions that arrive while paused return early from
        // CheckForCommandTrigger, so nothing new starts until Resume.
        CurrentState = State.Paused;
    }

    public void Resume()
    {
        CurrentState = State.Started;
        // Re-checking on resume starts any commands whose turn came while the cutscene was paused.
        CheckForCommandTrigger();
    }

    public void Skip()
    {
        // Commands started from now on take their instant path, which CutsceneCommand.Start
        // chooses from this mode.
        ExecutionMode = ExecutionMode.Skip;
        
        // Only running commands are skipped. Commands that have not started yet pick up Skip mode
        // when they start.
        var startedCommands = commandList.Where(c=>c.CurrentState == CutsceneCommand.State.Started);
        
        foreach (var command in startedCommands)
        {
            command.Skip();
        }
    }

    public void Complete()
    {
        CurrentState = State.Completed;
        // The null check covers Complete being called before Start has created the promise.
        if (OnComplete != null)
        {
            OnComplete.Resolve();
        }
    }
}
