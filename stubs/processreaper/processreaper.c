/*
 * Stand-in for the vendor's processreaper tool: "processreaper PARENTPID CHILDPID" waits until the
 * parent process has ended, then ends the child process, so that a child never outlives its parent.
 */
#include <signal.h>
#include <stdlib.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    pid_t parent, child;
    if (argc != 3) return 2;
    parent = (pid_t)atoi(argv[1]);
    child = (pid_t)atoi(argv[2]);
    while (kill(parent, 0) == 0 && kill(child, 0) == 0)
        usleep(200000);
    kill(child, SIGKILL);
    return 0;
}
