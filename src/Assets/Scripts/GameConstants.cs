/*
 * Holds game tuning values: token counts, scores, speed-boost and collision-slowdown timings,
 * track length, revive cost and unlock thresholds. The const values are fixed, but currMode and
 * the three player colors are plain static fields, so any code can change them at runtime.
 */
using UnityEngine;

public static class GameConstants 
{
	// different gameplay modes
	public enum Mode
	{
		EASY,
		HARD
	}
	/// <summary>
	/// Defaults to HARD until something assigns another mode.
	/// </summary>
	public static Mode currMode = Mode.HARD;
	
    /// <summary>
    /// Color is a struct and can't be const in C#, which is why these are static fields.
    /// </summary>
    public static Color COLOR_PLAYER_DEFAULT = new Color(0.7f, 0.7f, 0.7f); 
    public static Color COLOR_PLAYER_INVINCIBLE = new Color(0.7f, 0.2f, 0.2f);
	public static Color COLOR_PLAYER_BOOST = new Color(0.7f, 0.2f, 0.9f);

	public const		int		    MAX_TOKENS 				                    = 3;

	
	public const        int         TOKENS_ADDED_PER_FOLD_TOKEN		            = 1;
	public const        int         TOKENS_ADDED_PER_CLOSEPASS_TOKEN	        = 10;
	public const        int         TOKENS_ADDED_PER_BOOST_TOKEN	            = 0;
	public const        int         TOKENS_ADDED_PER_BOOST_MAGNET	            = 0;

    public const        int         TOKENS_LOST_ON_BALL_COLLISION               = 1;
    public const        int         TOKENS_LOST_ON_PLANE_COLLISION              = 1;
	

    public const        int         SCORE_PER_FOLD_TOKEN                        = 100;

    public const        int         SCORE_PER_BOOST_TOKEN                       = 250;
    public const        int         SCORE_PER_BOOST_MAGNET                      = 250;

    public const        int         BOUNDARY_INTO_PLANE_MODE                    = 3;


    public const        float       COIN_MULTIPLIER                             = 3.0f;

    public const        float       SPEED_BOOST_TIME                            = 1.0f;

    public const        float       SPEED_COLLISION_MULTIPLIER                  = 0.25f;

    /// <summary>
    /// Boost timings are split into attack, sustain and decay phases, in seconds.
    /// </summary>
    public const        float       SPEED_BOOST_MULTIPLIER                      = 3.0f;
    public const		float       SPEED_BOOST_ATTACK_TIME                     = 0.1f;
    public const		float       SPEED_BOOST_SUSTAIN_TIME                    = 1.0f;
    public const		float       SPEED_BOOST_DECAY_TIME                      = 2.0f;

    public const		float       MAGNET_BOOST_SUSTAIN_TIME                   = 6.0f;

    /// <summary>
    /// Collision slowdown uses the same three-phase layout, with a zero sustain phase.
    /// </summary>
    public const        float       COLLISION_SLOWDOWN_MULTIPLIER               = 0.25f;
    public const		float       COLLISION_SLOWDOWN_ATTACK_TIME              = 0.1f;
    public const		float       COLLISION_SLOWDOWN_SUSTAIN_TIME             = 0.0f;
    public const		float       COLLISION_SLOWDOWN_DECAY_TIME               = 3.0f;
    public const		float       COLLISION_TOLERANCE_TIME                    = 1.0f;

	/// <summary>
	/// Track length in world units.
	/// </summary>
	public const		float	    TRACK_LENGTH				                = 1110.0f;

    public const        float       SONICBOOM_DESTROY_RANGE                     = 20.0f;
	public const		float       GAME_OVER_TIME				                = 12.0f;

	public const		int			BALL_REVIVE_COST			                = 75;

	public const		int			KAMI_GEM_MAX_COLLECT_COUNT	                = 2;
    public const        int         KAMI_GEM_TIME_BONUS                         = 10;

	public const		int			EXPERT_UNLOCK_MARKERS_NEEDED                = 37;
	public const		int			HARAKIRI_UNLOCK_MARKERS_NEEDED              = 246;
	
}
