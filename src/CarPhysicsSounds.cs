/// <summary>
/// Indices into FXAudioPlayback.Sounds of the car's physics sounds; 0 to 4 and 6 belong to other senders.
/// </summary>
public enum CarPhysicsSounds { Fly_TakeOff = 5, Fly_Landing = 7, Steering_Turn = 8 }
