/// <summary>
/// Stages of a cast member, from waiting in the audition line to leaving the stage.
/// </summary>
public enum ActorState {IDLE, MOVING_ONTO_STAGE, PERFORMING, FINISHED_PERFORMANCE, DISMISSED};
