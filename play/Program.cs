using System;

// The start: builds the named level's scene from the game's classes and plays it, printing the
// game's log and, after each "> ", what the run shows.
int number = args.Length > 1 && int.TryParse(args[1], out var n) ? n : -1;
Level level = (args.Length > 0 ? args[0] : "") switch {
	"missions" when number >= 0 => new MissionsLevel(number),
	"select" when number >= 0 => new SelectLevel(number),
	"excavator" => new ExcavatorLevel(),
	"rails" => new RailsLevel(),
	"crane" => new CraneLevel(),
	"slabs" => new SlabsLevel(),
	"harvest" when number >= 0 => new HarvestLevel(number),
	"wheat" => new WheatLevel(),
	"follow" => new FollowLevel(),
	_ => null,
};
if (level == null) {
	Console.WriteLine("levels: missions N | select CASH | excavator | rails | crane | slabs | harvest N | wheat | follow");
	return;
}
level.Play();
