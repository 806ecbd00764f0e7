#!/bin/sh
# Stand-in for the web browser that xdg-open starts ($BROWSER): appends each URL it is given to $STUB_BROWSER_LOG (else /tmp/browser-urls.txt).
printf '%s\n' "$@" >> "${STUB_BROWSER_LOG:-/tmp/browser-urls.txt}"
