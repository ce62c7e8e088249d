/*
 * Stand-in for the Windows user32.dll, for running the drawing board (part 004) under Mono on
 * Linux, where there is no user32. Mono maps DllImport("user32.dll") to this libuser32.so when it
 * lies beside the program. It holds only the user32 functions that the board's jobs call.
 */

/* Windows keeps one cursor display count: ShowCursor(TRUE) raises it, ShowCursor(FALSE) lowers
 * it, and the cursor shows while the count is 0 or more. It returns the new count. */
static int cursor_count = 0;

int ShowCursor(int show)
{
    return show ? ++cursor_count : --cursor_count;
}
