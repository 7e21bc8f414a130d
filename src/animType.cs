/// <summary>
/// Lists the animation states; rail_right is first and so is the default of an unset value.
/// </summary>
public enum animType { rail_right, rail_left, turbo, hit_wall, hit_ground, wreck, death, s_thin1, s_thin2, s_down1, s_down2, takeoff, fly, landing, fly_left, fly_right, b_foldup, b_unfold, b_push, drive, drive_button, right_turn, left_turn, up_beg, up_loop, up_end, crash, rail_left_fly, rail_right_fly, turn_left_a, turn_right_a }
