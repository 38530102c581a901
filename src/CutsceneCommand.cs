/*
 * Base class and factory for cutscene commands. The factory resolves the command type from the
 * command name, attaches the command data and owning cutscene, and parses the parameters. Start
 * then picks one execution path from the cutscene's mode: normal, instant for skipping, startup,
 * promo or map promo. Subclasses call Complete, which resolves OnCompleted and lets Cutscene start
 * the next commands. Commands that cannot be skipped hide the skip button while they run.
 */
using System;
using RSG;
using Zenject;
using DG.Tweening;
using System.Diagnostics;

public class CutsceneCommand
{
    public enum State
    {
        Idle,
        Started,
        Completed,
        /// <summary>
        /// Inited is set by Cutscene when a command is picked to run, just before Start moves it to
        /// Started.
        /// </summary>
        Inited
    }
    
    [Inject]
    protected CutsceneManager CutsceneManager;
    
    public string cutsceneName;
    public CutsceneCommandData commandData;
    public Cutscene cutscene;
    
    public State CurrentState;
    /// <summary>
    /// A fresh promise is made on each Start, so OnCompleted must not be used before the command
    /// has started.
    /// </summary>
    public Promise OnCompleted;
	
    public CutsceneCommand(CutsceneCommandData commandData)
    {
		this.commandData = commandData;
    }
    
    public CutsceneCommand()
    {
    }

    public void Start()
    {
        // The state is set before the command runs, so Cutscene.Skip also catches commands that
        // are in progress.
        CurrentState = State.Started;
        
        OnCompleted = new Promise();

        if (cutscene.ExecutionMode == ExecutionMode.Normal)
        {
            if (IsHideSkipButton())
            {
                CutsceneManager.cutsceneSkipButton.AddHideKey(commandData.commandName);
            }
                
            Execute();
        }
        else if (cutscene.ExecutionMode == ExecutionMode.Skip)
        {
            // A non-skippable command ends Skip mode for the whole cutscene, so the commands after
            // it also run normally.
            if (this is INotSkipableCommand)
            {
                if (IsHideSkipButton())
                {
                    CutsceneManager.cutsceneSkipButton.AddHideKey(commandData.commandName);
                }
                
                cutscene.ExecutionMode = ExecutionMode.Normal;
                Execute();
            }
            else
            {
                ExecuteInstant();
            }
        }
        else if (cutscene.ExecutionMode == ExecutionMode.Startup)
        {
            // In startup replay, commands that do not implement IExecuteOnStartup complete without
            // doing anything.
            if (this is IExecuteOnStartup)
            {
                (this as IExecuteOnStartup).ExecuteStartup();
            }
            else
            {
                Complete();
            }
        }
        else if (cutscene.ExecutionMode == ExecutionMode.Promo)
        {
            ExecutePromo();
        }
        else if (cutscene.ExecutionMode == ExecutionMode.MapPromo)
        {
            ExecuteMapPromo();
        }
        else
        {
            // Any other mode, such as Idle, runs the normal path.
            Execute();
        }
    }

    private bool IsHideSkipButton()
    {
        // StartDialog is excluded, so it leaves the skip button visible even though it cannot be
        // skipped.
        if(this is INotSkipableCommand && !(this is StartDialog))
            return true;

        return false;
    }

    public virtual void Awake()
    {
        
    }

    public virtual void Execute()
    {
        
    }

    public virtual void ExecuteInstant()
    {
        
    }

    public virtual void ExecutePromo()
    {
        // The default promo behaviour does nothing and completes after 0.1 seconds through a
        // DOTween delayed call.
        DOVirtual.DelayedCall(0.1f, Complete);
    }
    
    public virtual void ExecuteMapPromo()
    {
        DOVirtual.DelayedCall(0.1f, Complete);
    }

    public virtual void Skip()
    {
        
    }

    public virtual void Complete()
    {
        // This guard makes Complete safe to call twice. For example, a skip that finishes a tween
        // fires the tween callback, and any later call then returns here.
        if (CurrentState == State.Completed)
        {
            return;
        }

        // The hide key is removed only in Normal mode. That still covers a non-skippable command
        // that switched the cutscene out of Skip mode.
        if (cutscene.ExecutionMode == ExecutionMode.Normal && IsHideSkipButton())
        {
            CutsceneManager.cutsceneSkipButton.RemoveHideKey(commandData.commandName);
        }
        
        CurrentState = State.Completed;
        OnCompleted.Resolve();
    }

    public virtual void ProcessCommandData()
    {
        
    }

    /// <summary>
    /// The Conditional attributes remove calls to this method from builds that are neither editor
    /// nor development builds.
    /// </summary>
    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    void LogState(string mode)
    {
        if (CutsceneManager.CutsceneLogs)
        {
            if (cutscene.ExecutionMode != ExecutionMode.Idle)
            {
                string color = mode == "Started" ? "green" : "red";
                // The colour is passed as argument 4 so it can fill the color tag in the format
                // string.
                UnityEngine.Debug.LogFormat("<color={4}>Command {0} {1} for cutscene {2}. Id:{3}</color>", mode, GetType(), cutsceneName,commandData.id,color);
            }
        }
    }
    
    public class Factory : PlaceholderFactory<CutsceneCommandData, Cutscene, CutsceneCommand>
    {
        /// <summary>
        /// A static switch shared by every factory: when it is false, commands are created without
        /// their parameters being parsed.
        /// </summary>
        public static bool ProcessCommandData = true;
        [Inject]
        private DiContainer _container;
        public CutsceneCommand Create(CutsceneCommandData commandData, Cutscene cutscene)
        {
            // Type.GetType on a plain name searches the calling assembly and the core library, so
            // commandName must match a class name such as CameraShake.
            var type = Type.GetType(commandData.commandName);

            if (type == null)
            {
                throw new Exception("Cutscene command implementation not found for " + commandData.commandName);
            }

            // The type is resolved through the container so that the command's Inject fields are
            // filled before ProcessCommandData reads them.
            CutsceneCommand command = (CutsceneCommand) _container.Resolve(type);
            
            command.commandData = commandData;
            command.cutsceneName = cutscene.CutsceneName;
            command.cutscene = cutscene;
           
            // ProcessCommandData runs after commandData is set because every override reads its
            // parameters from commandData.
            if (ProcessCommandData)
            {
                command.ProcessCommandData();
            }
            
            return command;
            
        }
    }
}
